/*
 * Places level objects from a map XML kept under Resources and recycles their instances. SaveScene
 * writes the type ID, local pose and level of each ObjectIDCard under this loader. ReadMap reads
 * them back, keeps entries whose x lies inside a window, and creates an ObjectSpawner child for
 * each. In editor mode each spawner becomes an object at once and is removed. At runtime the
 * spawners stay, and ObjectHit takes instances from the per-type pools in m_ObjectDirectory.
 * m_NoSpawn gates all spawning through ObjectHit.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

[ExecuteInEditMode]
public class DynamicLoader : MonoBehaviour 
{
	/// <summary>
	/// The map file stores these values as integers, so their order is the file format. Inserting
	/// or reordering a member changes which object a saved ID loads as.
	/// </summary>
	public enum eObjectName
	{
		O_PLANT,
		O_RAT,
		O_BREAKABLE_CRATE,
		O_WOOD_BLOCKADE,
		O_WOOD_PLATFORM,

		O_BEE,
		O_PIG,
		O_BUG,
		O_CLAPPER,
		O_BLADER,

		O_LASER_HOLDER,
		O_DYNAMITE_SPIKE,
		O_DYNAMITE,
		O_BOMBER,
		O_SPIKE_BANGER,
		
		O_EEL,
		O_ARROWGLASS,
		O_FIRE_MACHINE,
		O_OCEAN_LASER,
		O_GLASS_DOOR,

		O_CRAB,
		O_RAZOR,
		O_OCEAN_MINE,
		O_OCEAN_SPIKE,
		O_OCEAN_REVERSE_SPIKE,

		O_ENCLOSE,
		O_OCEAN_ROCK_1,
		O_OCEAN_ROCK_2,
		O_OCEAN_ROCK_3,
		O_OCEAN_ROCK_4,

		O_JELLYFISH,
		O_PIRANHA,
		O_SPIKEFISH,
		O_FUEL,
		O_BOSS_CAT,

		O_SHIELD,
		O_CHAKRA,
		O_WAVE,
		O_OCEAN_MINE_REVERSE,
		O_TRIPLE_GUN,

		O_BAT,
		O_CHAMELEON,
		O_HIPPO,
		O_SPIDER,
		O_SQUIRREL,

		O_FOREST_SPIKE_JAM,
		O_FOREST_CREATURE,
		O_FOREST_SCARE_CROW,
		O_FOREST_GRASS_BALL,
		O_FOREST_EGG_SHELL,

		O_FOREST_EGG_CREATURE,
		O_FOREST_FLYING_POT,
		O_FOREST_SPIKE_TRAP,
		O_FOREST_POT_WHEEL,
		O_FOREST_SNAIL,
				
		O_FOREST_SNAKE,
		O_CITY_MOSQUITO,
		O_CITY_DRONES,
		O_CITY_DOUBLE_MONKEY,
		O_CITY_TINY_MONKEY,

		O_CITY_CRANE,
		O_CITY_BOUNCER,
		O_CITY_CREATURE_CABIN,
		O_CITY_ROTATE_GUN,
		O_CITY_BULB,
		
		O_CITY_TRANSFORM_WHEEL,
		O_CITY_COCKROACH,
		O_CITY_MIRROR,
		O_SKY_CHICK,
		O_SKY_CROW,

		O_SKY_DRAGON,
		O_SKY_SPARROW,
		O_SKY_CRAZY_KOALA,
		O_SKY_CROCODILE,
		O_SKY_BALLOON,
		
		O_SKY_UMBRELLA,
		O_SKY_SPIKE,
		O_SKY_CHAIN,
		O_SKY_CYCLE,
		O_SKY_ALIEN_SHIP,
		
		O_SKY_BARRIER,
		O_BOSS_SEA_HORSE,
		O_BOSS_RABBIT,
		O_BOSS_MONKEY,
		O_BOSS_OSA,
		
		O_TOTAL
	};

	public ObjectSpawner m_ObjectSpawnerPrefab;

	[System.Serializable]
	public class ObjectDirectory
	{
		public eObjectName m_ObjectName;
		
		public GameObject m_ObjectPrefab;
		public Sprite m_PreviewImage;
		public string m_PreviewName;
		
		public int m_NumInstances = 2;
		public List <GameObject> m_ObjectInstances = new List<GameObject>();
		
		/// <summary>
		/// New instances are parked at this far-off point and deactivated until the pool hands them
		/// out.
		/// </summary>
		private Vector3 m_InitialSpawnPosition = new Vector3(1000, 1000, 0);
		
		public Sprite GetPreviewSprite()
		{
			return m_PreviewImage;
		}

		public string GetPreviewName()
		{
			return m_PreviewName;
		}
		
		public void FillPool()
		{
			for( int i = 0; i < m_NumInstances; i++ )
			{
				FillOne();
			}
		}
		
		public void DestroyInstances()
		{
			int size = m_ObjectInstances.Count;
			for( int i = 0; i < size; i++ )
			{
				// Destroy is deferred, and the list is cleared at once afterwards, so the entry no
				// longer refers to these instances.
				Destroy( m_ObjectInstances[i].gameObject );
			}
			m_ObjectInstances.Clear();
		}
		
		public GameObject FillOne()
		{
			// An entry without a prefab adds nothing and returns null, and that null also makes
			// GetResourcePrefabPool return null.
			if (m_ObjectPrefab == null)	return null;
			
			GameObject instance = Instantiate( m_ObjectPrefab );
			// Lets components such as Dustbin record their start state. DontRequireReceiver keeps
			// prefabs without that method from raising an error.
			instance.SendMessage("InitObstacle", SendMessageOptions.DontRequireReceiver);
			instance.transform.position = m_InitialSpawnPosition;
			instance.SetActive( false );
			m_ObjectInstances.Add( instance );
			
			return instance;
		}
	}
	
	/// <summary>
	/// Source of the ID given to each spawned object. It is only ever incremented.
	/// </summary>
	private int m_IDCount = 0;
	
	public class ObjectIDInfo
	{
		public eObjectName m_Object;
		public Vector3 m_Position;
		public Quaternion m_Rotation;
		public Vector3 m_Scale;
		/// <summary>
		/// -1 means the object has no level, which is what WriteXML stores for objects without an
		/// Enemy.
		/// </summary>
		public int m_CurrentLevel = -1;
	};

	public string m_MapName = "Town";
	
	public XmlDocument m_XmlDocument;
	
	public ObjectDirectory[] m_ObjectDirectory;
	public int m_CurrentLoadIndex;
	public PartInfo m_PartInfo;

	public float m_SpawnDistance = 25.0f;
	
	/// <summary>
	/// Reused buffers for the parsers. Vector3 and Quaternion are structs, so each caller gets its
	/// own copy.
	/// </summary>
	private Vector3 rValue = new Vector3();
	
	private Quaternion qrValue = new Quaternion();

	/// <summary>
	/// Starts true, so ObjectHit spawns nothing until LoadScene or YesSpawn clears it.
	/// </summary>
	private bool m_NoSpawn = true;


	public static DynamicLoader Instance = null;
	void Awake()
	{
		// The first loader to wake keeps Instance, and later ones do not replace it.
		if (Instance == null)
			Instance = this;
	}

	[ContextMenu("Load Scene")]
	public void LoadScene()
	{
		// Spawning must be allowed before ReadMap, because editor mode spawns each entry through
		// ObjectHit.
		m_NoSpawn = false;
		ReadMap(true, m_PartInfo.m_InfoDefines[m_CurrentLoadIndex].m_StartPosition, m_PartInfo.m_InfoDefines[m_CurrentLoadIndex].m_EndPosition);
	}
	
	public string GetResourceName(eObjectName objectName)
	{
		// Drops the two-character prefix and turns underscores into spaces. For example,
		// O_FOREST_SNAIL becomes "FOREST SNAIL".
		string name = objectName.ToString();
		name = name.Remove(0, 2);
		name = name.Replace ('_', ' ');
		
		return name;
	}
	
	[ContextMenu("Save Scene")]
	public void SaveScene()
	{
		m_XmlDocument = new XmlDocument();
		
		XmlNode elmRoot =  m_XmlDocument.CreateElement("ObjectIDs");
		m_XmlDocument.AppendChild(elmRoot);
		
		// Editor-mode loading leaves objects as children of this loader, which is how they are
		// found here again.
		ObjectIDCard[] objectIDCardSet = GetComponentsInChildren<ObjectIDCard>();
		
		if (objectIDCardSet.Length > 0)
		{
			int i, size = objectIDCardSet.Length;
			for (i = 0; i < size; ++i)
			{
				WriteXML(objectIDCardSet[i], elmRoot);
			}
			// The file goes to the project's Resources folder under m_MapName, where ReadMap's
			// Resources.Load finds it. If there are no cards, nothing is written.
			m_XmlDocument.Save(Application.dataPath + "/Resources/" + m_MapName + ".xml");
		}
	}
	
	[ContextMenu("Destroy All")]
	public void DestroyAll()
	{
		int i, size = m_ObjectDirectory.Length;
		for( i = 0; i < size; i++ )
		{
			m_ObjectDirectory[i].DestroyInstances();
		}
	}
	
	[ContextMenu("Delete All")]
	public void DeleteAll()
	{
		
		ObjectIDCard[] objectIDCardSet = GetComponentsInChildren<ObjectIDCard>();
		int i, size = objectIDCardSet.Length;
		for (i = 0; i < size; ++i)
		{
			if (objectIDCardSet[i] == null)	continue;
			
			if (objectIDCardSet[i].gameObject != null)
				DestroyImmediate(objectIDCardSet[i].gameObject);
			else
				print(objectIDCardSet[i].name);
		}
	}
	
	public void Reset()
	{
		// Unity also calls Reset when the component is reset in the Inspector. Here it re-arms
		// every child spawner by clearing m_Activated.
		ObjectSpawner[] spawnInstances = transform.GetComponentsInChildren<ObjectSpawner>();
		int i, size = spawnInstances.Length;
		for (i = 0; i < size; ++i)
		{
			spawnInstances[i].m_Activated = false;
		}
	}
	
	void OnDestroy()
	{
		if (DynamicLoader.Instance == this)
			DynamicLoader.Instance = null;
	}
	
	public void WriteXML(ObjectIDCard objectIDCard, XmlNode elmRoot)
	{
		//Create ObjectID element
		XmlElement ObjectIDElement = m_XmlDocument.CreateElement("ObjectID");
		
		
		XmlElement IDElement = m_XmlDocument.CreateElement("ID");
		IDElement.InnerText = ((int) (objectIDCard.m_ObjectID)).ToString();
		
		XmlElement PositionElement = m_XmlDocument.CreateElement("position");
		// Unity's ToString gives "(x, y, z)", here with five decimals. getVector3 parses this form.
		PositionElement.InnerText = objectIDCard.transform.localPosition.ToString("F5");
		
		XmlElement RotationElement = m_XmlDocument.CreateElement("rotation");
		RotationElement.InnerText = objectIDCard.transform.localRotation.ToString("F5");
		
		XmlElement ScaleElement = m_XmlDocument.CreateElement("scale");
		ScaleElement.InnerText = objectIDCard.transform.localScale.ToString("F5");
		
		int level = -1;
		XmlElement LevelElement = m_XmlDocument.CreateElement("level");
		Enemy enemy = objectIDCard.transform.GetComponent<Enemy>();
		if (enemy != null)
		{
			level = enemy.m_CurrentLevel;
		}
		LevelElement.InnerText = level.ToString();
		
		ObjectIDElement.AppendChild(IDElement);
		ObjectIDElement.AppendChild(PositionElement);
		ObjectIDElement.AppendChild(RotationElement);
		ObjectIDElement.AppendChild(ScaleElement);
		ObjectIDElement.AppendChild(LevelElement);
		
		elmRoot.AppendChild(ObjectIDElement);
		
	}
	
	public Vector3 getVector3(string rString)
	{
		// Strips the first and last characters and splits on commas. For example, "(1.50000,
		// 2.00000, 0.00000)" gives (1.5, 2, 0).
		string[] parts = rString.Substring(1, rString.Length-2).Split(',');
		float x = float.Parse(parts[0]);
		float y = float.Parse(parts[1]);
		float z = float.Parse(parts[2]);
		rValue.x = x;
		rValue.y = y;
		rValue.z = z;
		
		return rValue;
	}
	
	public Quaternion getQuaternion(string rString)
	{
		// Same layout as getVector3 with a fourth component, read in x, y, z, w order as
		// Quaternion.ToString writes it.
		string[] parts = rString.Substring(1, rString.Length-2).Split(',');
		float x = float.Parse(parts[0]);
		float y = float.Parse(parts[1]);
		float z = float.Parse(parts[2]);
		float w = float.Parse(parts[3]);
		qrValue.x = x;
		qrValue.y = y;
		qrValue.z = z;
		qrValue.w = w;
		
		return qrValue;
	}
	
	public void ReadMap(bool editor, float minX = -1, float maxX = -1)
	{
		// -1 is the "no bound" value, and it widens the window to 0 through 15000.
		if (minX == -1)		minX = 0;
		if (maxX == -1)		maxX = 15000;

		TextAsset file = (TextAsset)Resources.Load (m_MapName);
		TinyXmlReader xmlReader = new TinyXmlReader(file.text);
		while (xmlReader.Read())
		{
			if (xmlReader.tagName.Equals("ObjectIDs") && xmlReader.isOpeningTag)
			{
				while(xmlReader.Read ("ObjectID") && xmlReader.isOpeningTag)
				{
					// Counts the child elements of one ObjectID, matching the order WriteXML
					// writes them.
					int count = 0;
					ObjectIDInfo objectID = new ObjectIDInfo();
					bool bAdd = true;
					while (xmlReader.Read ("ObjectID"))
					{
						if (count == 0)
						{
							objectID.m_Object = (eObjectName)(int.Parse (xmlReader.content));
						}
						else if (count == 1)
						{
							Vector3 pos = getVector3 (xmlReader.content);

							// The bounds are exclusive: an object exactly at minX or maxX is
							// skipped. It is still parsed to the end so the reader stays on the
							// next entry.
							if (!(pos.x > minX && pos.x < maxX))
							{
								bAdd = false;								
							}
							// Shifts kept objects so the window starts at x = 100. For example,
							// with minX 2000, x 2350 becomes 450.
							pos.x -= minX;
							pos.x += 100;

							objectID.m_Position = pos;
						}
						else if (count == 2)
						{
							objectID.m_Rotation = getQuaternion (xmlReader.content);
						}
						else if (count == 3)
						{
							objectID.m_Scale = getVector3 (xmlReader.content);
						}
						else if (count == 4)
						{
							objectID.m_CurrentLevel = int.Parse (xmlReader.content);
						}
						
						count++;
						xmlReader.Read ("ObjectID");
					}

					if (bAdd)
					{
						ObjectSpawner spawnInstance = Instantiate(m_ObjectSpawnerPrefab);
						// Spawned objects take this loader as parent, so positions read from the
						// file stay relative to it.
						spawnInstance.transform.parent = transform;
						spawnInstance.SetObjectSpawner(m_SpawnDistance, objectID.m_Object, objectID.m_Position, objectID.m_Rotation, objectID.m_Scale, objectID.m_CurrentLevel);
						
						if (editor)
						{
							// In the editor the object is created right away and stays as a child
							// of this loader, where SaveScene finds it again. Its spawner is then
							// removed.
							ObjectHit(spawnInstance, editor);
							DestroyImmediate(spawnInstance.gameObject);
						}
					}
				}
			}
		}
	}
	
	public void Parse()
	{
		// The runtime variant: it keeps the spawners, so objects appear only when ObjectHit is
		// called for them later.
		ReadMap(false, m_PartInfo.m_InfoDefines[m_CurrentLoadIndex].m_StartPosition, m_PartInfo.m_InfoDefines[m_CurrentLoadIndex].m_EndPosition);
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	public void FillObjectPool()
	{
		int i, size = m_ObjectDirectory.Length;
		for( i = 0; i < size; i++ )
		{
			m_ObjectDirectory[i].FillPool();
		}
	}
	
	public Sprite GetPreviewImage(eObjectName objectName)
	{
		print (objectName);
		int i, size = m_ObjectDirectory.Length;
		for (i = 0; i < size; ++i)
		{
			if (m_ObjectDirectory[i].m_ObjectName == objectName)
				return m_ObjectDirectory[i].m_PreviewImage;
		}
		return null;
	}

	public string GetPreviewName(eObjectName objectName)
	{
		int i, size = m_ObjectDirectory.Length;
		for (i = 0; i < size; ++i)
		{
			if (m_ObjectDirectory[i].m_ObjectName == objectName)
				return m_ObjectDirectory[i].m_PreviewName;
		}
		return null;
	}

	public GameObject GetObjectPrefab(eObjectName objectName)
	{
		int i, size = m_ObjectDirectory.Length;
		for (i = 0; i < size; ++i)
		{
			if (m_ObjectDirectory[i].m_ObjectName == objectName)
			{
			}
		}
		return null;
	}

	public GameObject GetPrefab(eObjectName objectName)
	{
		foreach (ObjectDirectory obj in m_ObjectDirectory)
		{
			if (obj.m_ObjectName == objectName)
			{
				return obj.m_ObjectPrefab;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// A pooled instance is free when its component reports inactive, broken, or destroyed and
	/// hidden by Die. One with none of these components is never reused.
	/// </summary>
	public bool CheckObject(GameObject currentObject)
	{
		Enemy enemy = currentObject.GetComponent<Enemy>();
		if (enemy != null && !enemy.m_Active)
			return true;
		
		LockReleaseObject lockRelease = currentObject.GetComponent<LockReleaseObject>();
		if (lockRelease != null && !lockRelease.m_Active)
			return true;
		
		Breaker breaker = currentObject.GetComponent<Breaker>();
		if (breaker != null && breaker.m_Broken)
			return true;
		
		Boss boss = currentObject.GetComponent<Boss>();
		if (boss != null && !boss.m_Active)
			return true;
		
		Obstacle obstacle = currentObject.GetComponent<Obstacle>();
		if (obstacle != null && obstacle.m_Destroyed && !obstacle.m_Active)
			return true;
		
		return false;
	}
	
	public GameObject GetResourcePrefabPool(eObjectName objectName)
	{
		GameObject instance = null;
		
		int i, size = m_ObjectDirectory.Length;
		for( i = 0; i < size; i++ )
		{
			if( m_ObjectDirectory[i].m_ObjectName == objectName )
			{
				int j, size2 = m_ObjectDirectory[i].m_ObjectInstances.Count;
				for (j = 0; j < size2; ++j)
				{
					instance = m_ObjectDirectory[i].m_ObjectInstances[j];

					if (instance != null)
					{
						instance.SetActive(true);
					}
					
					if (CheckObject(instance))
						return instance;
				}
				
				// When no instance is free, the pool grows by one. A name with no directory entry, or
				// an entry with no prefab, returns null.
				instance = m_ObjectDirectory[i].FillOne();
				if (instance != null)
				{
					instance.SetActive ( true );
					CheckObject(instance);
				}
				// Only the first directory entry with a matching name is ever searched.
				break;
			}
		}
		
		return instance;
	}
	
	public GameObject GetResourcePrefab(string resourceName)
	{
		return Resources.Load(resourceName) as GameObject;
	}
	
	public Transform SpawnObject(eObjectName objectName, Vector3 position, Quaternion rotation, Vector3 localScale, int currentLevel, Transform parentTransform, float expireTime, bool editor)
	{
		GameObject spawnInstance = null;
		
		// Runtime spawns reuse pooled instances, while editor spawns create fresh copies of the
		// prefab.
		if (!editor)
		{
			GameObject prefabPoolInstance = GetResourcePrefabPool (objectName);
			if (prefabPoolInstance == null)
			{
				return null;
			}
			else
			{
				spawnInstance = prefabPoolInstance;
			}
		}
		else
		{
			GameObject objectPrefab = GetPrefab (objectName);
			
			if( objectPrefab != null)
			{
				spawnInstance = Instantiate( objectPrefab );
			}
			else
			{
				return null;
			}
		}

		// Every spawnable prefab needs an ObjectIDCard, since the ID is written here without a
		// check.
		ObjectIDCard idCard = spawnInstance.GetComponent<ObjectIDCard>();
		idCard.m_ID = m_IDCount;
		m_IDCount += 1;
		
		// The pose is applied in the parent's local space. At runtime the object is then
		// unparented, and Unity keeps its world pose.
		spawnInstance.transform.parent = parentTransform;
		spawnInstance.transform.localPosition = position;
		spawnInstance.transform.localRotation = rotation;
		spawnInstance.transform.localScale = localScale;
		
		Enemy enemy = spawnInstance.GetComponent<Enemy>();
		if (enemy != null)
		{
			enemy.m_CurrentLevel = currentLevel;
		}

		if ( !editor)
		{
			spawnInstance.transform.parent = null;
			ActivateObjects(spawnInstance);
		}
		
		return spawnInstance.transform;
	}
	
	/// <summary>
	/// Re-enables and restarts each gameplay component found, so a reused instance starts fresh.
	/// For Obstacle, Respawn restores its start state, for example Dustbin's pieces.
	/// </summary>
	private void ActivateObjects(GameObject spawnInstance)
	{
		Enemy enemy = spawnInstance.GetComponent<Enemy>();
		if (enemy != null)
		{
			enemy.enabled = true;
			enemy.Activate();
		}
		
		LockReleaseObject lockRelease = spawnInstance.GetComponent<LockReleaseObject>();
		if (lockRelease != null)
		{
			lockRelease.enabled = true;
			lockRelease.Reset();
			lockRelease.Activate();
		}
		
		Breaker breaker = spawnInstance.GetComponent<Breaker>();
		if (breaker != null)
		{
			breaker.enabled = true;
			breaker.Reset();
		}
		
		Boss boss = spawnInstance.GetComponent<Boss>();
		if (boss != null)
		{
			boss.enabled = true;
			boss.Activate();
		}
		
		Obstacle obstacle = spawnInstance.GetComponent<Obstacle>();
		if (obstacle != null)
			obstacle.Respawn();
	}

	public void NoSpawn()
	{
		m_NoSpawn = true;
	}

	public void YesSpawn()
	{
		m_NoSpawn = false;
	}

	public Transform ObjectHit(ObjectSpawner objectInfo, bool editor)
	{
		// While spawning is blocked, no object is created and null is returned.
		if (m_NoSpawn)	return null;
		return SpawnObject(objectInfo.m_Object, objectInfo.m_Position, objectInfo.m_Rotation, objectInfo.m_LocalScale, objectInfo.m_CurrentLevel, transform, objectInfo.m_ExpireTime, editor);
	}
}
