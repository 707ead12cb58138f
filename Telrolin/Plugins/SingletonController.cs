using UnityEngine;

namespace Telrolin.Plugins
{
	/// <summary>
	/// One live instance per type: a second one destroys its own object in Awake. The first is kept
	/// across scenes and set up in PersonalAwake.
	/// </summary>
	public abstract class SingletonController : MonoBehaviour
	{
		private void Awake()
		{
			foreach (Object other in FindObjectsOfType(GetType()))
			{
				if (other != this)
				{
					Destroy(gameObject);
					return;
				}
			}

			DontDestroyOnLoad(gameObject);
			PersonalAwake();
		}

		public abstract void PersonalAwake();
	}
}
