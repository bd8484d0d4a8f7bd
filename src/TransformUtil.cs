using UnityEngine;

/// <summary>
/// Searches in a hierarchy. Both searches go depth first in child order and include inactive
/// objects, so a part that is switched off is still found.
/// </summary>
public static class TransformUtil
{
	/// <summary>
	/// The first T on root or below it, or null when there is none. Root itself is checked first,
	/// as GetComponentInChildren does.
	/// </summary>
	public static T FindInChildren<T>(GameObject root) where T : class
	{
		return root == null ? null : root.GetComponentInChildren<T>(true);
	}

	/// <summary>
	/// The first descendant of root named name, searched down to the leaves (unlike
	/// Transform.Find, which looks at direct children or an exact path). Root itself is not a
	/// match; null when nothing has the name.
	/// </summary>
	public static Transform FindChildToTerminal(Transform root, string name)
	{
		if (root == null)
		{
			return null;
		}

		for (int i = 0; i < root.childCount; i++)
		{
			Transform child = root.GetChild(i);
			if (child.name == name)
			{
				return child;
			}

			Transform found = FindChildToTerminal(child, name);
			if (found != null)
			{
				return found;
			}
		}

		return null;
	}
}
