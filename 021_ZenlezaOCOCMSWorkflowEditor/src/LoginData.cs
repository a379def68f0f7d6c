namespace Zenleza.OC.OCMS.WorkflowEditor
{
	using System;
    using System.Text;
    using System.Collections;
	using Zenleza.OC.Design.Common;

	/// <summary>Contains login data.</summary>
	public struct LoginData
	{
		/// <summary>
		/// Equals compares all four strings ignoring case, using the current culture.
		/// </summary>
		private static IComparer comparer = CaseInsensitiveComparer.Default; 
        /// <summary>
        /// User, password and server are null here, so Empty's hash code is -1.
        /// </summary>
        public static readonly LoginData Empty = new LoginData(null, null, null, null, false, false);
		
		private string userName;
		private string password;
		private string serverName;
		private string domain;
		private readonly bool _useDelegationForRequests;
		private readonly bool _useCurrentWindowsUser;

		/// <summary>
		/// Computed once in the constructor. default(LoginData) has 0 here, not -1 like Empty.
		/// </summary>
		private int hashCode;
		
		/// <summary>
		/// Constructs a new LoginData struct.
		/// </summary>
		/// <param name="userName">Name of the user.</param>
		/// <param name="password">Password used for login.</param>
		/// <param name="domain">The domain in which the user has a login and password</param>
		/// <param name="serverName">The server name to connect to.</param>
		public LoginData(
			string userName,
			string password,
			string domain,
			string serverName,
            bool useDelegationForRequests,
            bool useCurrentWindowsUser)
		{
			this.userName = userName;
			this.password = password;
			this.serverName = serverName;
			this.domain = domain;
			_useDelegationForRequests = useDelegationForRequests;
			_useCurrentWindowsUser = useCurrentWindowsUser;

			// With user, password and server all null, the hash is -1 whatever the domain and
			// flags are.
			if ((userName == null) && (password == null) && (serverName == null))
			{
				hashCode = -1;
				return;
			}

			// The hash comes from the non-null parts joined together, followed by the flags as
			// "True"/"False". For example, user "a", password "b", server "s", no domain and both
			// flags false give "absFalseFalse".
			StringBuilder sb = new StringBuilder();
			if (userName != null)
			{
				sb.Append(userName);
			}
			if (password != null)
			{
				sb.Append(password);
			}
			if (serverName != null)
			{
				sb.Append(serverName);
			}
			if (domain != null)
			{
				sb.Append(serverName);
			}
            sb.Append(useDelegationForRequests);
            sb.Append(useCurrentWindowsUser);
			hashCode = sb.ToString().ToLower().GetHashCode();
		}

        /// <summary>
        /// credentials must not be null. Its UseWindowsAuthentication becomes the delegation flag.
        /// </summary>
        public LoginData(string serverName, Credentials credentials)
            : this(credentials.UserName, credentials.Password, credentials.Domain, serverName, credentials.UseWindowsAuthentication, credentials.UseCurrentWindowsUser)
        {

        }
	
		/// <summary>Read-only Property: UserName.</summary>
		public string UserName { get { return userName; } } 
		/// <summary> Read-only Property: Password.</summary>
		public string Password { get { return password; } }
		/// <summary> Read-only Property: ServerName.</summary>
		public string ServerName { get { return serverName; } }
		/// <summary> Read-only Property: Domain.</summary>
		public string Domain { get { return domain; } }

        public Credentials Credentials
        {
            get
            {
                // Builds a new Credentials on every read.
                return new Credentials(userName, password, domain, _useDelegationForRequests, _useCurrentWindowsUser);
            }
        }

        /// <summary> Read-only Property: UseDelegationForRequests.</summary>
        public bool UseDelegationForRequests { get { return _useDelegationForRequests; } }
        /// <summary> Read-only Property: UseCurrentWindowsUser.</summary>
        public bool UseCurrentWindowsUser { get { return _useCurrentWindowsUser; } }

		/// <summary> Equality operator for LoginData.</summary>
		public static bool operator==(LoginData ld1, LoginData ld2) { return ld1.Equals(ld2); }
		/// <summary> Inequality operator for LoginData.</summary>
        public static bool operator!=(LoginData ld1, LoginData ld2) { return !ld1.Equals(ld2); }

		/// <summary>
		/// Verifies whether this instance is equal to the object parameter.
		/// </summary>
		/// <param name="obj">The object to compare to this instance.</param>
		/// <returns>
		/// true if this instance and target are equal (that is,
		/// their values are all the same); otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			// Comparing with null or any other type throws ArgumentException instead of returning
			// false.
			if (!(obj is LoginData))
				throw new ArgumentException("Object must be of type LoginData", "obj");

			LoginData data = (LoginData)obj;

			return comparer.Compare(data.Password, this.Password) == 0 &&
				comparer.Compare(data.ServerName, this.ServerName) == 0 &&
				comparer.Compare(data.UserName, this.UserName) == 0 &&
				comparer.Compare(data.domain, this.Domain) == 0 &&
                data._useDelegationForRequests == this.UseDelegationForRequests &&
                data._useCurrentWindowsUser == this.UseCurrentWindowsUser;
		}

		/// <summary>
		/// Returns the hash code value for this instance
		/// </summary>
		/// <returns>
		/// 32-bit signed integer hash code
		/// </returns>
		public override int GetHashCode()
		{
			return hashCode;
		}

	}	
}
