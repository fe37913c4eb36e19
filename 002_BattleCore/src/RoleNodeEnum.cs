/*
 * Holds the one valid role node name, "nodeHead", and checks names against it.
 */
using System.Collections.Generic;

public class RoleNodeEnum
{
	public const string Head = "nodeHead";

	private static List<string> nodes = new List<string> { "nodeHead" };

	public static bool ValidRoleNode(string nodeName)
	{
		return nodes.Contains(nodeName);
	}
}
