using UnityEngine;

namespace Public
{
/// <summary>
/// Stands in for the network reader in offline play by handing out canned packets.
/// </summary>
public class VirtualPacket : MonoBehaviour
{
	//////////////////////////////////////////////
	//                                          //
	// this class for deploy off line version.  //
	//                                          //
	//////////////////////////////////////////////

	public byte[] InitialData;
	public byte[] GameData;

	enum DATA_TYPE
	{
		NO_DATA,
		INITIAL_DATA,
		GAME_DATA
	};
	
	DATA_TYPE dataType;

	void Start()
	{
		dataType = DATA_TYPE.NO_DATA;
	}

	// this function must be called at begin of user id setting form.
	public void ProducceVitualIninitailData()
	{
		Debug.Log("produce init data");
		// The packet is served once, on the next read, after which read returns false until this
		// is called again.
		dataType = DATA_TYPE.INITIAL_DATA;
	}

	// this function must be called at begin of each loading form.
	public void ProduceVirtualGameData()
	{
		dataType = DATA_TYPE.GAME_DATA;
	}

	// this function is replce of networking read function.
	public bool read(ref byte[] output)
	{
		// this function will return false while this data has been returned.

		switch(dataType)
		{
		case DATA_TYPE.NO_DATA:
			return false;
		case DATA_TYPE.INITIAL_DATA:
			output = new byte[InitialData.Length];
			System.Array.Copy(InitialData, output, InitialData.Length);
			// Reset after one read, so each Produce call yields exactly one packet.
			dataType = DATA_TYPE.NO_DATA;
			return true;
		case DATA_TYPE.GAME_DATA:
			output = new byte[GameData.Length];
			System.Array.Copy(GameData, output, GameData.Length);
			dataType = DATA_TYPE.NO_DATA;
			return true;
		default:
			dataType = DATA_TYPE.NO_DATA;
			return false;
		}
	}
}
}
