/*
 * Wraps a NetworkClient, forwarding its per-service connected, disconnecting and disconnected
 * callbacks to public events, and drives it through update and graphicThreadTick. Login creates a
 * MainService and sets a first-login flag. The next connectionAck pushes that service onto the
 * client as the main service and calls loginAgain, once per Login. terminatedAck reports
 * disconnection through onDisconnect, and Dispose destroys the client and clears the service.
 */
using System;

public class MyMainController : A.DeterministClient, IDisposable
{
	public delegate void FUNDEF_VoidEvent();

	public delegate void FUNDEF_VoidEvent1Str(string reason);

	public MainService main;

	public A.NetworkClient serviceManager;

	private bool firstLogin;

	public event FUNDEF_VoidEvent onMainServiceCreated;

	public event FUNDEF_VoidEvent1Str onDisconnect;

	public event Action<int> MultiServiceConnected;

	public event Action<int> MultiServiceDisconnectingEvent;

	public event Action<int> MultiServiceDisconnectedEvent;
    
    public MyMainController()
	{
		this.serviceManager = new A.NetworkClient(this);
		this.serviceManager.addServiceConnectedListener(new Action<int>(this.OnMultiServiceConnected));
		this.serviceManager.addServiceDisconnectingListener(new Action<int>(this.OnMultiServiceDisconnecting));
		this.serviceManager.addServiceDisconnectedListener(new Action<int>(this.OnMultiServiceDisconnected));
	}

	private void OnMultiServiceConnected(int serviceId)
	{
		if (this.MultiServiceConnected != null)
		{
			this.MultiServiceConnected(serviceId);
		}
	}

	private void OnMultiServiceDisconnecting(int serviceId)
	{
		if (this.MultiServiceDisconnectingEvent != null)
		{
			this.MultiServiceDisconnectingEvent(serviceId);
		}
	}

	private void OnMultiServiceDisconnected(int serviceId)
	{
		if (this.MultiServiceDisconnectedEvent != null)
		{
			this.MultiServiceDisconnectedEvent(serviceId);
		}
	}

	public bool update()
	{
		bool result;
		// After Dispose has nulled the client, this returns false instead of throwing.
		if (this.serviceManager == null)
		{
			result = false;
		}
		else
		{
			result = this.serviceManager.update();
		}
		return result;
	}

	public void graphicThreadTick()
	{
		if (this.serviceManager != null)
		{
			try
			{
				this.serviceManager.graphicThreadTick();
			}
            catch (Exception exception)
			{
				// Exceptions from the graphic-thread tick are reported and swallowed, so a failing
				// tick does not propagate to the caller.
				ErrorReport.SendExceptionLog("MainController.graphicTick", exception);
			}
		}
	}

	public void Dispose()
	{
		if (this.serviceManager != null)
		{
			this.serviceManager.destroy();
			this.serviceManager = null;
		}
		if (this.main != null)
		{
			this.main.clearPacketProcessor();
			this.main = null;
		}
		GC.SuppressFinalize(this);
	}

	public override void terminatedAck(string reason)
	{
		UnityEngine.Debug.Log("MyMainController:terminatedAck: " + reason);
		if (this.onDisconnect != null)
		{
			this.onDisconnect(reason);
		}
	}

	public override void connectionAck()
	{
		// Only Login sets firstLogin, so connection acknowledgements after the first one following
		// a Login do nothing here.
		if (this.firstLogin)
		{
			this.firstLogin = false;
			if (this.serviceManager != null)
			{
				this.serviceManager.pushService(this.main, Quantum.ServiceId.Main);
			}
			if (this.main != null)
			{
				this.main.loginAgain();
			}
		}
	}

	public bool Login(string account, string password, string solrotixLoginCode)
	{
		bool result;
		if (this.serviceManager == null)
		{
			result = false;
		}
		else
		{
			// The flag is set before the service is created; connectionAck later uses the main
			// field assigned just below.
			this.firstLogin = true;
			this.serviceManager.hubCloseExit();
			this.main = new MainService(account, password, solrotixLoginCode);
			if (this.onMainServiceCreated != null)
			{
				this.onMainServiceCreated();
			}
			result = true;
		}
		return result;
	}

	public void Logout(string a_reason)
	{
		if (this.serviceManager != null)
		{
			// Only the Main service is disconnected; the client itself stays alive for a later
			// Login.
			this.serviceManager.Disconnect(Quantum.ServiceId.Main, a_reason);
		}
	}
}
