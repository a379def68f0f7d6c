/*
 * One node of the XML query tree that must hold exactly one of two things: an operator node or a
 * comparer leaf. GetStatement delegates to whichever one is set, and QueryOperatorWrapper calls
 * back into it for each operand.
 */
using System;
using System.Xml.Serialization;

namespace Zenleza.OC.Shared.ProjectSearcher
{
	public class QueryStatementWrapper
	{
		private QueryOperatorWrapper _operatorStatement;
		private FactorComparerWrapper _factorComparerStatement;

		[XmlElement("Operator")]
		public QueryOperatorWrapper OperatorStatement
		{
			get
			{ return _operatorStatement; }
			set
			{ _operatorStatement = value; }
		}

		[XmlElement("Comparer")]
		public FactorComparerWrapper FactorComparerStatement
		{
			get
			{ return _factorComparerStatement; }
			set
			{ _factorComparerStatement = value; }
		}
		
		public QueryStatement GetStatement()
		{
			// Both set and neither set are each rejected with InvalidOperationException, so
			// exactly one branch below is taken.
			if (_operatorStatement != null && _factorComparerStatement != null)
			{ throw new InvalidOperationException("Cannot marshal QueryStatement. Wrapper CANNOT contain both an operator statement and a factor comparer statement. It must contain EITHER one OR the other."); }

			if (_operatorStatement == null && _factorComparerStatement == null)
			{ throw new InvalidOperationException("Cannot marshal QueryStatement. Wrapper MUST contain EITHER an operator statement OR a factor comparer statement. It CANNOT contain neither."); }

			if (_operatorStatement != null)
			{ return _operatorStatement.GetStatement(); }

			if (_factorComparerStatement != null)
			{ return _factorComparerStatement.GetStatement(); }

			// The two checks above leave exactly one field set, so one of the returns before this
			// line is always taken.
			throw new ProjectQueryException("Cannot marshal QueryStatement. A code path has been entered that was thought impossible.");
		}
	}
}
