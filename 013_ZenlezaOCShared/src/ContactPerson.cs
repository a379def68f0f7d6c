using System;
using System.Xml.Serialization;

namespace Zenleza.OC.Shared
{
	/// <summary>
	/// An object representing a contact person at a cutomer.
	/// </summary>
	[Serializable]
	public class ContactPerson
	{
		string title;
		string firstName;
		string middleName;
		string surname;
		string telephoneNo;
		string mobileNo;
		string emailAddress;
		
		/// <summary>
		/// Parameter less constructor. 
		/// </summary>
		public ContactPerson()
		{
		}

		/// <summary>
		/// Standard constructor conforming to the members that are in this object.
		/// </summary>
		/// <param name="title">The title.</param>
		/// <param name="firstName">The first name.</param>
		/// <param name="middleName">The middle name.</param>
		/// <param name="surname">The surname.</param>
		/// <param name="telephoneNo">The telephone no.</param>
		/// <param name="mobileNo">The mobile no.</param>
		/// <param name="emailAddress">The email address.</param>
		public ContactPerson(string title, string firstName, string middleName, string surname, string telephoneNo, string mobileNo, string emailAddress)
		{
			// Values are stored as given, with no trimming or format checks on telephone, mobile
			// or email.
			this.title = title;
			this.firstName = firstName;
			this.middleName = middleName;
			this.surname = surname;
			this.telephoneNo = telephoneNo;
			this.mobileNo = mobileNo;
			this.emailAddress = emailAddress;
		}

		/// <summary>
		/// Gets or sets the email address.
		/// </summary>
		/// <value>The email address.</value>
		public string EmailAddress
		{
			get{return emailAddress;}
			set{emailAddress = value;}
		}

		/// <summary>
		/// Gets or sets the mobile no.
		/// </summary>
		/// <value>The mobile no.</value>
		public string MobileNo
		{
			get{return mobileNo;}
			set{mobileNo = value;}
		}

		/// <summary>
		/// Gets or sets the telephone no.
		/// </summary>
		/// <value>The telephone no.</value>
		public string TelephoneNo
		{
			get{return telephoneNo;}
			set{telephoneNo = value;}
		}

		/// <summary>
		/// Gets or sets the surname.
		/// </summary>
		/// <value>The surname.</value>
		public string Surname
		{
			get{return surname;}
			set{surname = value;}
		}

		/// <summary>
		/// Gets or sets the middle name.
		/// </summary>
		/// <value>The middle name.</value>
		public string MiddleName
		{
			get{return middleName;}
			set{middleName = value;}
		}

		/// <summary>
		/// Gets or sets the first name.
		/// </summary>
		/// <value>The first name.</value>
		public string FirstName
		{
			get{return firstName;}
			set{firstName = value;}
		}

		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>The title.</value>
		public string Title
		{
			get{return title;}
			set{title = value;}
		}
	}
}
