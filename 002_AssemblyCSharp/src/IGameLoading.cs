using UnityEngine;

/// <summary>
/// The loading indicators, as flags the screens show.
/// </summary>
public class IGameLoading : MonoBehaviour
{
	public static IGameLoading _loadingmanager;
	public bool isLoaderOn;
	public bool isLoaderForIPLOn;

	void Awake()
	{
		_loadingmanager = this;
	}

	public void SetLoader(bool isOn)
	{
		isLoaderOn = isOn;
	}

	public void SetLoaderForIPL(bool isOn)
	{
		isLoaderForIPLOn = isOn;
	}
}
