// Stand-in for RegistryKey of the OpenNETCF library for the .NET Compact Framework, which no
// registry serves. Registry.cs builds its four root keys with this constructor; the key keeps
// what it is given and reaches no registry.
namespace OpenNETCF.Win32
{
	public class RegistryKey
	{
		private uint m_hKey;
		private string m_sName;
		private bool m_fWritable;
		private bool m_fRoot;

		public RegistryKey(uint hKey, string sName, bool fWritable, bool fRoot)
		{
			m_hKey = hKey;
			m_sName = sName;
			m_fWritable = fWritable;
			m_fRoot = fRoot;
		}
	}
}
