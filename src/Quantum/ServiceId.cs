namespace Quantum
{
	/// <summary>
	/// Service codes the controller names when it registers or closes a service. Main is the main
	/// service, A.Link.MainServiceCode: every link has it open from the handshake on.
	/// </summary>
	public enum ServiceId
	{
		Main = 60000
	}
}
