using UnityEngine;

/// <summary>
/// Scene object of one destination type (beach, sightseeing, food or dance) holding the
/// micro-games its stations run, each for the service type it performs.
/// </summary>
public class DestinationTypeRoot : Base
{
	[System.Serializable]
	public class MicroGameInfo
	{
		public ServicesManager.ServiceType m_serviceType;
		public BaseMicroGame m_microGame;
	}

	public MicroGameInfo[] m_microGames;

	#region Base
	public override void OnDestroy()
	{
		base.OnDestroy();

		m_microGames = null;
	}
	#endregion

	/// <summary>
	/// Null when this destination type has no micro-game for the service.
	/// </summary>
	public BaseMicroGame GetMicroGameForServiceType(ServicesManager.ServiceType serviceType)
	{
		if (m_microGames != null)
		{
			foreach (MicroGameInfo microGameInfo in m_microGames)
			{
				if (microGameInfo.m_serviceType == serviceType)
				{
					return microGameInfo.m_microGame;
				}
			}
		}

		return null;
	}
}
