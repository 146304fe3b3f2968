// Stands in for the Ipv6 plug-in glue (Ipv6.getIPType: the address text and family to connect to a host).
using System;
using System.Net;
using System.Net.Sockets;

public class Ipv6
{
	/// <summary>
	/// Resolves host to the address to connect to: newIP receives its text and newAddressFamily
	/// its family (InterNetwork or InterNetworkV6). An address literal gives itself; "localhost"
	/// and other names are looked up in the machine's hosts file only, since nothing but loopback
	/// may be reached. A name that is not found there comes back unchanged with InterNetwork, so
	/// the caller's connect fails as it would with no network. port is not needed to resolve.
	/// </summary>
	public static void getIPType(string host, string port, out string newIP, out AddressFamily newAddressFamily)
	{
		newIP = host;
		newAddressFamily = AddressFamily.InterNetwork;
		if (string.IsNullOrEmpty(host))
		{
			return;
		}

		IPAddress address;
		string literal = host.Trim();
		if (literal.StartsWith("[") && literal.EndsWith("]"))
		{
			literal = literal.Substring(1, literal.Length - 2);
		}
		if (IPAddress.TryParse(literal, out address))
		{
			newIP = address.ToString();
			newAddressFamily = address.AddressFamily;
			return;
		}

		address = LookUpHostsFile(literal);
		if (address == null && string.Equals(literal, "localhost", StringComparison.OrdinalIgnoreCase))
		{
			address = IPAddress.Loopback;
		}
		if (address != null)
		{
			newIP = address.ToString();
			newAddressFamily = address.AddressFamily;
		}
	}

	// Reads /etc/hosts (or the Windows hosts file): the first IPv4 address for the name, else the
	// first IPv6 one, else null.
	private static IPAddress LookUpHostsFile(string name)
	{
		string[] candidates =
		{
			"/etc/hosts",
			System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "drivers", "etc", "hosts"),
		};

		IPAddress v6 = null;
		foreach (string path in candidates)
		{
			string[] lines;
			try
			{
				if (!System.IO.File.Exists(path))
				{
					continue;
				}
				lines = System.IO.File.ReadAllLines(path);
			}
			catch (Exception)
			{
				continue;
			}

			foreach (string raw in lines)
			{
				string line = raw;
				int hash = line.IndexOf('#');
				if (hash >= 0)
				{
					line = line.Substring(0, hash);
				}
				string[] parts = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				IPAddress address;
				if (parts.Length < 2 || !IPAddress.TryParse(parts[0], out address))
				{
					continue;
				}
				for (int i = 1; i < parts.Length; i++)
				{
					if (string.Equals(parts[i], name, StringComparison.OrdinalIgnoreCase))
					{
						if (address.AddressFamily == AddressFamily.InterNetwork)
						{
							return address;
						}
						if (v6 == null)
						{
							v6 = address;
						}
					}
				}
			}
			if (v6 != null)
			{
				return v6;
			}
		}
		return v6;
	}
}
