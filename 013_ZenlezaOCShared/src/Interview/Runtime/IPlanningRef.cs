namespace Zenleza.OC.Shared.Interview.Runtime
{
	/// <summary>
	/// Summary description for IPlanningRef.
	/// </summary>
	public interface IPlanningRef
	{
		/// <summary>
		/// The ID of the FormEngine the PlanningRef belongs to. 
		/// </summary>
		int FormEngineId
		{get;}

		/// <summary>
		/// Gives the serialised form that ParsePlanningRef reads back.
		/// </summary>
		string ToString();
		/// <summary>
		/// Two references are equal when they refer to the same form engine and form.
		/// </summary>
		bool Equals(IPlanningRef planningRef);
		/// <summary>
		/// Declared together with GetHashCode so that equal references hash alike.
		/// </summary>
		bool Equals(object obj);
		/// <summary>
		/// Must agree with Equals.
		/// </summary>
		int GetHashCode();
		/// <summary>
		/// The name of the form within its engine.
		/// </summary>
		string FormName
		{ get;}

		/// <summary>
		/// The name of the engine that owns the form.
		/// </summary>
		string FormEngine
		{ get;}
	}
}
