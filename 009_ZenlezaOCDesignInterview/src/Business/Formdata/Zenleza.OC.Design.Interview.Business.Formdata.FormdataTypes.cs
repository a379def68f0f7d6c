/*
 * Flags for form data kinds. All equals 63, which is every flag except Xslt (64).
 */
using System;

namespace Zenleza.OC.Design.Interview.Business.Formdata
{
	[Flags]
	public enum FormdataTypes
	{
		Afterburner = 1,
		SignData = 2,
		Receipt = 4,
		Aggregate = 8,
		AggregateReceipt = 16,
        XsltReceipt = 32,
        All = Afterburner | SignData | Receipt | Aggregate | AggregateReceipt | XsltReceipt,
        Xslt = 64
    }
}
