/*
 * On Start, moves every object in m_goSetLayer and all of its descendants onto the layer named
 * "14" by walking each transform tree recursively.
 */
using UnityEngine;

namespace Dralano
{
	public class Game52ForGame14 : MonoBehaviour {


	    public GameObject[] m_goSetLayer;
	    void Start () {
	        for (int i = 0; i < m_goSetLayer.Length; i++)
	        {
	            changeLayersRecursively(m_goSetLayer[i].transform, "14");

	        }
	    }

	    void changeLayersRecursively(Transform trans, string name)
	    {
	        trans.gameObject.layer = LayerMask.NameToLayer(name);
	        foreach (Transform child in trans)
	        {
	            changeLayersRecursively(child, name);
	        }
	    }
	}

}
