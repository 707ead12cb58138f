/*
 * Empty component: Start and Update do nothing, and the class implements no service interface.
 */
using UnityEngine;

namespace Telrolin.Plugins.GameServices
{
	public class AndroidGameService : MonoBehaviour
	{
		void Start()
		{
		}

		void Update()
		{
		}
	}
}
