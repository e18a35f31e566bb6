/*
 * Abstract base for a game scene component. Subclasses handle init data, a return to the selector
 * and raw network packets. Callers hook the attack, game-end and game-start callbacks and can keep
 * raw init bytes through RPGGameInitData.
 */
using UnityEngine;

public abstract class GameInstance : MonoBehaviour {

    
    public delegate void AttackDelegate(long num);
    public delegate bool GameEndDelegate();
    public delegate void VoidDelegate();

    [HideInInspector]
    public bool m_bIsDemo = false;
	public AttackDelegate onAttack;
	public GameEndDelegate onGameEnd;
    public VoidDelegate onGameStart;

	// game init data
	byte[] GameInitData;

    public abstract void gameInitialData(byte[] data);

    public virtual void NewGameInitialData(byte[] data) { }

    public abstract void backToSelector();

    public abstract void NetworkHandle(ref byte[] data);

	/// <summary>
	/// Wraps NetworkHandle in a GameNetworkMgr.RcvNetworkData delegate and adds it to the shared
	/// receive list; each call adds another entry.
	/// </summary>
	public void setupCommunication() {
        GameNetworkMgr.RcvNetworkData handle = new GameNetworkMgr.RcvNetworkData(NetworkHandle);
        GameNetworkMgr.OnRcvNetworkData.Add(handle);
	}

	// RPG
	public virtual void InitRPG() {}

	public byte[] RPGGameInitData {
		get { return GameInitData; }
		set { GameInitData = value; }
	}
}
