/// <summary>
/// Exposes one shared instance, created at static initialization, through Instance; the public
/// constructor still permits separate instances.
/// </summary>
public class AcWebServices
{	
	public static AcWebServices Instance
	{
		get
		{
			return m_Instance;
		}
	}
	public AcWebServices()
	{
	}
	
	private static AcWebServices m_Instance = new AcWebServices();
}
