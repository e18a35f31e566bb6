using UnityEngine;

namespace Game43
{
	public class PokerStop : MonoBehaviour
	{
		public GameObject PrefabPokerStop;

		private void Start()
		{
			// This places 22 hidden markers 6 units apart, from y = -33 up to y = 93.
			for (int i = 0; i < 22; i++)
			{
				GameObject stopObj = (GameObject)Object.Instantiate(PrefabPokerStop);
				stopObj.name = i.ToString("D2");

				//params on parent and position of child must be after instantiate
				stopObj.transform.parent = transform;
				stopObj.transform.localPosition = new Vector3(-80, -33 + (i * 6), 0);
				stopObj.transform.localScale = new Vector3(1, 1, 1);
				stopObj.SetActive(false);
			}
		}
	}
}
