/*
 * Turns an XML-serializable operator node into a QueryStatement tree. GetStatement checks that the
 * operand fields match OperatorType, then asks each QueryStatementWrapper operand for its own
 * statement. An operand can hold another operator, so the conversion recurses until it reaches
 * comparer leaves.
 */
using System;
using System.Xml.Serialization;

namespace Zenleza.OC.Shared.ProjectSearcher
{
	public class QueryOperatorWrapper
	{
		private OperatorTypes _operatorType;
		private QueryStatementWrapper _firstStatement;
		private QueryStatementWrapper _secondStatement;

		public OperatorTypes OperatorType
		{
			get
			{ return _operatorType; }
			set
			{ _operatorType = value; }
		}
		
		/// <summary>
		/// The two operands are read and written as SubQuery1 and SubQuery2 elements, so these
		/// names must match the XML that is fed in.
		/// </summary>
		[XmlElement("SubQuery1")]
		public QueryStatementWrapper FirstStatement
		{
			get
			{ return _firstStatement; }
			set
			{ _firstStatement = value; }
		}

		[XmlElement("SubQuery2")]
		public QueryStatementWrapper SecondStatement
		{
			get
			{ return _secondStatement; }
			set
			{ _secondStatement = value; }
		}

		public QueryStatement GetStatement()
		{
			// AND and OR need both operands set and NOT needs only the first, otherwise
			// InvalidOperationException is thrown before any child statement is built.
			switch (_operatorType)
			{
				case OperatorTypes.AND:
					if (_firstStatement == null)
					{ throw new InvalidOperationException("Cannot create AND operator.  First statement is null. Operator requires two operands."); }

					if (_secondStatement == null)
					{ throw new InvalidOperationException("Cannot create AND operator.  Second statement is null. Operator requires two operands."); }

					return new AndBinaryOperationStatement(_firstStatement.GetStatement(), _secondStatement.GetStatement());

				case OperatorTypes.OR:
					if (_firstStatement == null)
					{ throw new InvalidOperationException("Cannot create OR operator.  First statement is null. Operator requires two operands."); }

					if (_secondStatement == null)
					{ throw new InvalidOperationException("Cannot create OR operator.  Second statement is null. Operator requires two operands."); }

					return new OrBinaryOperationStatement(_firstStatement.GetStatement(), _secondStatement.GetStatement());

				case OperatorTypes.NOT:
					if (_firstStatement == null)
					{ throw new InvalidOperationException("Cannot create NOT operator.  First statement is null. Operator requires a single operand."); }

					// A second operand on NOT is rejected rather than ignored, so a malformed node
					// fails instead of silently dropping a sub-query.
					if (_secondStatement != null)
					{ throw new InvalidOperationException("Cannot create NOT operator.  Second statement is not null. Operator requires a single operand."); }

					return new NotUnaryOperationStatement(_firstStatement.GetStatement());

				// Any OperatorTypes value without a case here gives ProjectQueryException, so a
				// new operator needs its own case added.
				default:
					throw new ProjectQueryException(
						string.Format("Cannot emit QueryStatement. OperatorType '{0}' does not have corresponding QueryStatement defined.", _operatorType));
			}
		}
	}
}
