
/*
 * Self test that reports a description but always throws NotSupportedException when run.
 */
namespace Zenleza.OC.Core.SelfTest
{
    using System;

    class DatabaseTest : ISelfTest
    {
        public string Text { get { return "Opening connection to database."; } } 

        public TestResult Test()
        {
			throw new NotSupportedException("Database self test is no longer supported.");
        }

    }
}
