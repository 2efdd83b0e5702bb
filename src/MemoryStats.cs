/*
 * On-screen debug readout. Every m_updateInterval seconds it counts loaded objects of several
 * Unity types and writes the totals to the BMTextMesh on the same GameObject, which persists
 * across scene loads.
 */
using UnityEngine;

public class MemoryStats : Base {
	
	private float m_timeleft;
	public float m_updateInterval = 0.5f;
	
	BMTextMesh m_bmTextMesh;
	
	public override void Awake()
	{
		base.Awake();
		
		m_bmTextMesh = gameObject.GetComponent<BMTextMesh>();
		
		DontDestroyOnLoad(gameObject);
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		m_bmTextMesh = null;
	}
	
	public override void Start()
	{
		base.Start();
		
		m_timeleft = m_updateInterval;
	}
	
	public void Update()
	{
		// Time.deltaTime is scaled, so with Time.timeScale at 0 the countdown stops and the
		// readout freezes.
		m_timeleft -= Time.deltaTime;
		
		if (m_timeleft <= 0) 
		{
			int allObjects 			= Resources.FindObjectsOfTypeAll(typeof(Object)).Length;
			int allTextures 		= Resources.FindObjectsOfTypeAll(typeof(Texture)).Length;
			int allAudioClips 		= Resources.FindObjectsOfTypeAll(typeof(AudioClip)).Length;
			int allMeshes 			= Resources.FindObjectsOfTypeAll(typeof(Mesh)).Length;
			int allMaterials 		= Resources.FindObjectsOfTypeAll(typeof(Material)).Length;
			int allGameObjects 		= Resources.FindObjectsOfTypeAll(typeof(GameObject)).Length;
			int allComponents 		= Resources.FindObjectsOfTypeAll(typeof(Component)).Length;
			int allTextAssets 		= Resources.FindObjectsOfTypeAll(typeof(TextAsset)).Length;
			int allShaders 			= Resources.FindObjectsOfTypeAll(typeof(Shader)).Length;
			
			// Other is the total minus the listed types. For example, 1000 objects with 300
			// textures, 200 components, 100 game objects and none of the rest gives 400.
			int otherAssets 		= allObjects;
			otherAssets -= allTextures;
			otherAssets -= allAudioClips;
			otherAssets -= allMeshes;
			otherAssets -= allMaterials;
			otherAssets -= allGameObjects;
			otherAssets -= allComponents;
			otherAssets -= allTextAssets;
			otherAssets -= allShaders;
			
			string guiString = string.Format(
				"All : {0}\n"+
				"Textures : {1}\n"+
				"AudioClips : {2}\n"+
				"Meshes : {3}\n"+
				"Materials : {4}\n"+
				"GameObjects : {5}\n"+
				"Components : {6}\n"+
				"Shaders : {7}\n"+
				"TextAssets : {8}\n"+
				"Other : {9}",
				allObjects,
				allTextures,
				allAudioClips,
				allMeshes,
				allMaterials,
				allGameObjects,
				allComponents,
				allShaders, 
				allTextAssets,
				otherAssets);

			m_bmTextMesh.Text = guiString;
			
			// Resetting to the full interval drops any overshoot, so updates come at least
			// m_updateInterval apart.
			m_timeleft = m_updateInterval;
		}
	}
}
