namespace OpenNETCF.Win32
{
	/// <summary>
	/// Static class representing root registry keys.
	/// </summary>
	public sealed class Registry
	{
		/// <summary>
		/// Class constructor
		/// </summary>
		public Registry()
		{
		}

		/// <summary>
		/// Indicates the computer, or actual hardware.  This key provides access to configuration 
		/// information for local hardware.
		/// </summary>
		public static readonly RegistryKey LocalMachine = new RegistryKey((uint)RootKeys.LocalMachine, @"\HKEY_LOCAL_MACHINE", true, true);

		/// <summary>
		/// Contains information about the current user preferences.
		/// </summary>
		/// <remarks>
		/// Defines the root of the per-user section of the registry, which contains 
		/// the profile of the currently logged-on user, as well as application configuration 
		/// data.
		/// </remarks>
		public static readonly RegistryKey CurrentUser = new RegistryKey((uint)RootKeys.CurrentUser, @"\HKEY_CURRENT_USER", true, true);

		/// <summary>
		/// Defines types (or classes) of documents and properties associated with those types.
		/// </summary>
		/// <remarks>
		/// Defines the types of documents and properties associated with each type. The registry 
		/// stores this information under the HKEY_CLASSES_ROOT subkey of HKEY_LOCAL_MACHINE; 
		/// an additional subkey, HKEY_LOCAL_MACHINE\Software\Classes, stores class objects 
		/// that can be referenced by OLE and in-process servers.
		/// </remarks>
		public static readonly RegistryKey ClassesRoot = new RegistryKey((uint)RootKeys.ClassesRoot, @"\HKEY_CLASSES_ROOT", true, true);

		/// <summary>
		/// Contains the user profiles of the computer.
		/// </summary>
		/// <remarks>
		/// Defines the root of all user profiles, including the default user preferences.
		/// </remarks>
		public static readonly RegistryKey Users = new RegistryKey((uint)RootKeys.Users, @"\HKEY_USERS", true, true);
	}
}
