// Stand-in for Stan's Assets common code (SA.Common.Pattern, SA.Common.Models): the MonoBehaviour singleton
// base the Android Native managers derive from, and the plain result type of their callbacks.
// Only the members the game calls.
using UnityEngine;

namespace SA.Common.Pattern
{
	/// <summary>
	/// A component that exists once: Instance finds the live one, or makes a GameObject named after the type
	/// that is kept across scene loads. A destroyed instance reads as null, so the next access makes a new one.
	/// </summary>
	public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<T>();
					if (_instance == null)
					{
						GameObject go = new GameObject(typeof(T).Name);
						_instance = go.AddComponent<T>();
					}
					DontDestroyOnLoad(_instance.gameObject);
				}
				return _instance;
			}
		}
	}
}

namespace SA.Common.Models
{
	/// <summary>The outcome of a native call.</summary>
	public class Result
	{
		public Result() { }
		public Result(bool succeeded, string message) { IsSucceeded = succeeded; Message = message; }
		public bool IsSucceeded { get; protected set; }
		public bool IsFailed { get { return !IsSucceeded; } }
		public string Message { get; protected set; } = "";
	}
}
