/*
 * Loads game assets from Unity Resources folders and keeps them in per-kind caches, so repeated
 * requests reuse a loaded asset instead of calling Resources.Load again. Most loaders build a path
 * from a folder prefix plus a subfolder and a name, check a dictionary keyed by name or numeric
 * id, and fill it on a miss. Methods that return scene objects clone a cached or freshly loaded
 * prefab. A character counts as present only when its spine asset exists and its master-data row
 * has open equal to 1; otherwise card images and spine instances fall back to id 201101. Profile
 * pictures are downloaded by coroutine into a table where a null entry marks a pending request,
 * and ClearAllTexture drops the caches, stops downloads and asks Unity to unload unreferenced
 * assets.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using MyData.Data;

namespace EveryPang.OutGame
{
	public class ResourceManager : MonoBehaviour
	{
		/// <summary>
		/// Assigned in Awake, so static callers reach the ResourceManager that woke most recently.
		/// </summary>
		public static ResourceManager Instance { get; private set; }
		
		#region [ FOLDER ]
		private const string PrefabFolder = "Common/Prefabs/";
		private const string CharacterFolder = "Common/Character/";
		private const string TextureFolder = "Common/Textures/";
		#endregion

		#region [ Cached Unity Objects ]
		/// <summary>
		/// Shared by the building, chapter-end, map boss, map decor and map piece loaders and keyed
		/// by the bare name without its folder, so the first loader to cache a name supplies that
		/// entry to any other loader asking for the same name.
		/// </summary>
		private Dictionary<string, GameObject> cachedLoadedGameObjects_ = new Dictionary<string, GameObject>();
		private Dictionary<int, MapPiece> loadedMapPiece_ = new Dictionary<int, MapPiece>();
		#endregion
		
		private uRestorableMapBuildingUI
		cachedBuildingUI_ = null;
		
		private GameObject 
		cachedBuildingCompletedParticle = null;
		
		private Texture 
		cachedDefaultPicture = null;

		private uTutorialStep
		cachedTutorialStep_ = null;

		/// <summary>
		/// Spine prefabs by character id; an entry is added only when the asset exists, so a
		/// missing id is looked up again on each call.
		/// </summary>
		private Dictionary<int, Object> cachedLoadedSpineCharacter = new Dictionary<int, Object>();
		/// <summary>
		/// Building textures by image name; a failed load is stored as null and returned from then
		/// on without another load.
		/// </summary>
		private Dictionary<string, Texture> dicBuildingTextureQueue_ = new Dictionary<string, Texture>();
		
		private Dictionary<int, Texture> cardImageTable = new Dictionary<int, Texture>();
		private Dictionary<int, Texture> illustImageTable = new Dictionary<int, Texture>();
		private Dictionary<int, Texture> questIconImageTable = new Dictionary<int, Texture>();
		private Dictionary<int, UIAtlas> puzzleAtlasTable = new Dictionary<int, UIAtlas>();

		private Dictionary<string, Texture> uifolderTextureTable = new Dictionary<string, Texture>();
		/// <summary>
		/// Downloaded profile pictures by id; a key whose value is null means a download was
		/// started and has not yet produced a texture.
		/// </summary>
		private Dictionary<string, Texture> wwwTextureTable = new Dictionary<string, Texture>();

		private string defaultPictureName = "img_random_friend";

		void Awake()
		{
			ResourceManager.Instance = this;
		}

		#region [ Load Function ]

		const string SEPERATOR = "/";

		const string CHARACTERCOMMON = "Common/Character";

		const string ICONCARD = "img_card";
		const string NPCILLUST = "npc_illust";

		const string SPINOBJ = "spine_object";
		const string ICONQUEST = "icon_quest";

		const string PUZZLEATLAS = "_puzzle";

		//----[ LoadPrefabFolderAssets ]----//
		public T LoadPrefabFolderAssets<T>(string path) where T : Object
		{
			// The folder prefix is joined directly to the argument, e.g. "Building/X" becomes
			// "Common/Prefabs/Building/X"; Resources.Load returns null when no asset of type T is
			// at that path.
			T obj = Resources.Load<T>(
				PrefabFolder +
				path
				);

			return obj;
		}

		public T LoadCharacterFolderAssets<T>(string path) where T : Object
		{
			T obj = Resources.Load<T>(
				CharacterFolder +
				path				
				);

			return obj;	
		}
		
		public T LoadTextureFolderAssets<T>(string path) where T : Object
		{
			T obj = Resources.Load<T>(
				TextureFolder +
				path				
				);

			return obj;	
		}

		//----[ Prefab ]----//
		public GameObject LoadBuildingPrefab( string name )
		{
			GameObject obj = null;
			
			// Null results are not cached, so a missing prefab is loaded again on every call
			// rather than remembered as absent.
			if( !cachedLoadedGameObjects_.ContainsKey( name ) )
			{
				obj = LoadPrefabFolderAssets<GameObject>( "Building/" + name );
				
				if( obj != null )
				{
					cachedLoadedGameObjects_.Add( name, obj );
				}
			}
			else
			{
				obj = cachedLoadedGameObjects_[ name ];
			}
			
			return (obj);
		}

		public GameObject LoadChapterEndPrefab( string name )
		{
			GameObject obj = null;
			
			if( !cachedLoadedGameObjects_.ContainsKey( name ) )
			{
				obj = LoadPrefabFolderAssets<GameObject>( "ChapterEnd/" + name );
				
				if( obj != null )
				{
					cachedLoadedGameObjects_.Add( name, obj );
				}
			}
			else
			{
				obj = cachedLoadedGameObjects_[ name ];
			}
			
			return (obj); 	
		}
		#endregion
		
		#region [ Map PlayObject ]

		public TextAsset LoadMapText( string name )
		{
			return LoadPrefabFolderAssets<TextAsset>( "Map/" + name );
		}

		public Texture LoadMapBGTexture( string name )
		{
			return LoadPrefabFolderAssets<Texture>( "Map/InternalImage/Map/" + name );
		}

		public GameObject LoadMapBossPrefab( string name )
		{
			GameObject obj = null;
			
			if( !cachedLoadedGameObjects_.ContainsKey( name ) )
			{
				obj = LoadPrefabFolderAssets<GameObject>( "MapBoss/" + name );

				if( obj != null )
				{
					cachedLoadedGameObjects_.Add( name, obj );
				}
			}
			else
			{
				obj = cachedLoadedGameObjects_[ name ];
			}
			
			return (obj);
		}

		public GameObject LoadMapDecorObjectPrefab( string name )
		{
			GameObject obj = null;
			
			if( !cachedLoadedGameObjects_.ContainsKey( name ) )
			{
				obj = LoadPrefabFolderAssets<GameObject>( "MapDecorObject/" + name );
				
				if( obj != null )
				{
					cachedLoadedGameObjects_.Add( name, obj );
				}
			}
			else
			{
				obj = cachedLoadedGameObjects_[ name ];
			}
			
			return (obj);
		}
		#endregion
		
		#region [ Building ]

		public Texture LoadBuildingTexture( string imagename )
		{
			// Unlike the prefab loaders, the load result is stored even when null, so the lookup
			// below always finds the key.
			if( !dicBuildingTextureQueue_.ContainsKey( imagename ) )
			{
				string path = "Building/" + imagename;
				
				dicBuildingTextureQueue_.Add( imagename, LoadTextureFolderAssets<Texture>(path) );
			}
			
			return dicBuildingTextureQueue_[ imagename ];
		}
		#endregion
		
		#region [ Texture ]
		
		public Texture LoadFakePcture( string imagename )
		{
			return LoadTextureFolderAssets<Texture>( "FakePicture/" + imagename );
		}

		public Texture LoadUITexture()
		{
			return null;
		}
		
		public Texture LoadCharacterCard(int midx)
		{
			if (!this.cardImageTable.ContainsKey(midx))
			{
				// A character without an open spine gets the card from folder 201101, but the
				// result is cached under midx, so later calls keep that fallback until
				// ClearAllTexture.
				if( !IsExitsCharacterSpine( midx ) )
				{
					this.cardImageTable.Add(midx, LoadCharacterFolderAssets<Texture>(201101 + SEPERATOR + ICONCARD));
				}
				else
				{
					this.cardImageTable.Add(midx, LoadCharacterFolderAssets<Texture>(midx.ToString() + SEPERATOR + ICONCARD));
				}
			}
			return this.cardImageTable[midx];
		}
		#endregion

		#region [ Character spine ]
		public bool IsExitsCharacterSpine(int midx)
		{
			bool isexits = false;
			
			// A cache hit skips the load but still goes through the master-data check below, so a
			// cached character whose open field is not 1 reports false.
			if( cachedLoadedSpineCharacter.ContainsKey(midx) )
			{
				isexits = true;
			}
			else
			{
				var obj = LoadCharacterFolderAssets<Object>(midx.ToString() + SEPERATOR + SPINOBJ );
				if( obj != null )
				{
					cachedLoadedSpineCharacter.Add(midx, obj);
					isexits = true;
				}
				else
				{
					isexits = false;
				}
			}

			if( isexits )
			{
				mst_character character = null;
				// Any exception from the data lookup is swallowed and leaves character null, which
				// is handled the same as a missing row.
				try
				{
					character = DataManager.Getmst_character(midx);
				}
				catch {}
				
				// Both conditions must hold: the asset exists and the row's open field equals 1.
				isexits = ( character != null ) &&  (character.open == 1);
			}
			
			return isexits;
		}
		
		public GameObject InstantiateCharacterSpine( int _npcID, Transform _parent, int _sortingOrder )
		{
			var target = InstantiateSpin( _npcID, _sortingOrder, "UI" );
			target.transform.parent = _parent;
			target.transform.localScale = new Vector3( 0.55f, 0.55f, 0.55f );
			target.transform.localPosition = Vector3.zero;
			
			// The layer is reset to the parent's, replacing the UI layer set inside
			// InstantiateSpin, after scale 0.55 and a zero local position place it at the parent's
			// origin.
			NGUITools.SetLayer(target, _parent.gameObject.layer);
			
			return target;
		}

		public GameObject InstantiateSpin(int midx, int sortingorder, string layername)
		{
			Object obj = null;
			// The cached prefab is used only when it is cached and the character is open;
			// otherwise a closed or missing character is replaced by id 201101, and that asset is
			// loaded without being cached.
			if (this.cachedLoadedSpineCharacter.ContainsKey(midx) && IsExitsCharacterSpine(midx))
			{
				obj = this.cachedLoadedSpineCharacter[midx];
			}
			else
			{
				if( !IsExitsCharacterSpine(midx) )
				{
					midx = 201101;
				}
				obj = LoadCharacterFolderAssets<Object>(midx.ToString() + SEPERATOR + SPINOBJ);
			}
			
			if( obj == null ) return null;
			
			// The spine prefab is expected to carry a GameCharacterBase component, because its
			// mesh and shadow renderers are configured right after instantiation.
			GameObject target = Instantiate(obj) as GameObject;
			EveryPang.Game.GameCharacterBase character = target.GetComponent<EveryPang.Game.GameCharacterBase>();
			
			character.meshRenderer.sortingLayerID = SortingLayer.NameToID( layername );
			character.meshRenderer.sortingOrder = sortingorder;
			character.shadow.sortingLayerID = SortingLayer.NameToID( layername );
			// The shadow is drawn one order below the body on the same sorting layer, e.g.
			// sortingorder 10 gives the body 10 and the shadow 9, so the shadow stays behind it.
			character.shadow.sortingOrder = sortingorder-1;
			character.shadow.sortingLayerName = layername;
			
			NGUITools.SetLayer(target, LayerMask.NameToLayer(layername));
			
			return target;
		}

		public GameObject InstantiateNPCSpine(int _npcID, Transform _parent, int _sortingOrder)
		{
			var target = InstantiateSpin( _npcID, _sortingOrder, "UI" );
			target.transform.parent = _parent;
			target.transform.localScale = new Vector3( 0.55f, 0.55f, 0.55f );
			target.transform.localPosition = Vector3.zero;

			NGUITools.SetLayer(target, _parent.gameObject.layer);
			
			return target;
		}
		#endregion

		#region [ NPC Illust ]
		public UIAtlas LoadPuzzleAtlas(int midx)
		{
			if (!this.puzzleAtlasTable.ContainsKey(midx))
			{
				// For midx 12 this is "12/12_puzzle" under Common/Character/; a null atlas is
				// cached as well.
				string path = midx + SEPERATOR + midx + PUZZLEATLAS;
				this.puzzleAtlasTable.Add(midx, LoadCharacterFolderAssets<UIAtlas>(path));
			}
			return this.puzzleAtlasTable[midx];
		}
		#endregion

		#region [ LoadGameObject ]
		public GameObject LoadGameObject(string _path)
		{
			if( string.IsNullOrEmpty(_path) ) return null;
			
			string[] values = _path.Split('\\');
			string filename = string.Empty;
			
			if( values.Length > 1 )
			{
				filename = values[ values.Length - 1 ];
			}
			
			GameObject obj = null;
			
			if( !cachedLoadedGameObjects_.ContainsKey( _path ) )
			{
				Debug.Log( "Load GameObject Path : " + _path );
				
				cachedLoadedGameObjects_.Add( _path, obj );
			}
			else
			{
				obj = cachedLoadedGameObjects_[ _path ];
			}
			
			return (obj);
		}
		#endregion
		
		#region [ LoadMapPiece ]
		public MapPiece LoadMapPiece( int _mapID )
		{
			// Map ids run three per chapter starting at 1: for _mapID 7, (7-1)/3 = 2 gives chapter
			// 3 and (7-1)%3 = 0 gives index 0, the inverse of the id formula in the overload
			// below.
			int chapterID = (_mapID - 1) / 3;
			int realChapter = chapterID + 1;
			
			int index = (_mapID-1) % 3;
			
			return LoadMapPiece( realChapter, index );
		}
		
		public MapPiece LoadMapPiece( int _chapterID, int _mapIndex )
		{
			int chatperIndex = _chapterID - 1;
			
			// Chapter 3 with index 0 gives (2*3)+(0+1) = 7; _chapterID starts at 1 and _mapIndex
			// at 0.
			int mapID = ( chatperIndex * 3 )  + (_mapIndex+1);
			
			string file_name = "MapPiece";
			// All map pieces come from one template prefab cached under the key "MapPiece"; each
			// call returns a new instance initialised with its own chapter, index and id.
			if( !cachedLoadedGameObjects_.ContainsKey( file_name ) )
			{
				cachedLoadedGameObjects_.Add( file_name, Resources.Load<GameObject>( "PJS/Prefabs/Map/MapPiece" ) );
			}
			
			GameObject obj = cachedLoadedGameObjects_[ file_name ];

			if( obj == null )
				return null;
			
			GameObject objCopy = GameObject.Instantiate<GameObject>( obj );
			
			MapPiece mapPiece = objCopy.GetComponent<MapPiece>();
			mapPiece.Init( _chapterID, _mapIndex, mapID, false );
			
			return mapPiece;
		}
		
		public GameObject LoadLastChaterMark()
		{
			GameObject obj = this.LoadChapterEndPrefab( "LastChapterMark" );
			
			return obj;
		}
		
		public GameObject LoadChaterEnd()
		{
			GameObject obj = this.LoadChapterEndPrefab( "ChapterEnd" );
			
			return obj;
		}
		
		public uRestorableMapBuildingUI InstantiateBuildingUI()
		{
			// The prefab is loaded once and kept; on either branch the caller gets a new clone,
			// never the cached prefab itself.
			if( cachedBuildingUI_ == null )
			{
				string path = "Building/BuildingUI";
				cachedBuildingUI_ = this.LoadPrefabFolderAssets<uRestorableMapBuildingUI>(path);
				
				uRestorableMapBuildingUI objCopy = GameObject.Instantiate<uRestorableMapBuildingUI>( cachedBuildingUI_ );
				return objCopy;
			}
			else
			{
				uRestorableMapBuildingUI objCopy = GameObject.Instantiate<uRestorableMapBuildingUI>( cachedBuildingUI_ );
				return objCopy;
			}
		}
		
		public GameObject InstantiateBuildingObject( int _chapter, int _buildNum )
		{
			int buildIdx = _buildNum - 1;
			// Build numbers start at 1 and map to letters, with the chapter zero-padded to two
			// digits: chapter 3, build 2 gives "Build_03-b".
			string name = string.Format("Build_{0:00}-{1}", _chapter, (char)((int)'a' + buildIdx));
			
			GameObject obj = LoadMapDecorObjectPrefab( name );
			
			if( obj != null)
			{
				// Only the BuildingRoot_ object referenced by the prefab's uRestorableMapBuilding
				// is cloned, not the whole prefab; without that component the method returns null.
				uRestorableMapBuilding RestorableBuilding = obj.GetComponent<uRestorableMapBuilding>();
				if( RestorableBuilding != null )
				{
					var target = GameObject.Instantiate( RestorableBuilding.BuildingRoot_ ) as GameObject;
					target.name = name;
					
					return target;
				}
			}
			
			return null;
		}
		#endregion

		#region [ load ui resource ]
		public UnityEngine.Object LoadUIPrefab(string uifullpath)
		{
			return Resources.Load(uifullpath);
		}
		#endregion

		#region [ LoadStageText ] 
		public static TextAsset LoadStageText( string filename )
		{
			return AssetBundleManager.LoadStageTextAsset( filename );
		}
		#endregion

		#region [ LoadStrigTable ]
		public static TextAsset LoadStringTableDataText( string filename )
		{
			return AssetBundleManager.LoadStringTableData( filename );
		}
		#endregion

		#region [ WWW ]
		public void WWWPicture(string idpid, string url)
		{
			if( !this.wwwTextureTable.ContainsKey( idpid ) )
			{
				// An empty url or the placeholder text stores the default picture at once, so the
				// id counts as ready without a download.
				if( string.IsNullOrEmpty( url ) || url == "Not Yet Pic Url" )
				{
					Debug.Log( "Default Picture : " + idpid );
					this.wwwTextureTable.Add( idpid, LoadDefaultPicture() );
				}
				else
				{
					// The null entry is stored before the coroutine starts, so later calls for the
					// same id find the key and don't start a second download.
					this.wwwTextureTable.Add( idpid, null );			
					if( !string.IsNullOrEmpty( url ) )
					{
						StartCoroutine(WWWUserTexture(idpid, url));
					}	
				}			
			}
		}

		IEnumerator WWWUserTexture(string idpid, string url)
		{
			WWW www = new WWW( url );
			
			yield return www;
			
			// On a request error the default picture replaces the pending null, so IsWWWPicture
			// then reports true.
			if( !string.IsNullOrEmpty( www.error ) )
			{
				this.wwwTextureTable[idpid] = LoadDefaultPicture();
				yield break;
			}
			
			if(www.isDone)
			{
				if( www.texture == null )
				{
					yield return WWWUserTexture(idpid, url);	
					yield break;	
				}
				
				this.wwwTextureTable[idpid] = www.texture;
			}
		}

		public bool IsWWWPicture(string idpid)
		{
			if(this.wwwTextureTable.ContainsKey( idpid ))
			{
				// True only once a texture, downloaded or default, has replaced the pending null
				// entry.
				return ( this.wwwTextureTable[idpid] != null);
			}
			return false;
		}

		public bool GetWWWPicture(string idpid, out Texture outtex)
		{
			// The return value is false only while a download is pending; an unknown id and a
			// finished one both return true, and both cases without a downloaded texture hand back
			// the default picture.
			if( !this.wwwTextureTable.ContainsKey( idpid ) )
			{
				outtex = LoadDefaultPicture();
				return true;
			}

			if( this.wwwTextureTable[idpid] == null )
			{
				outtex = LoadDefaultPicture();
				return false;
			}
			
			outtex = this.wwwTextureTable[idpid];
			return true;
		}
		#endregion
		
		public void ClearAllTexture()
		{
			this.cardImageTable.Clear();
			this.illustImageTable.Clear();
			this.questIconImageTable.Clear();
			this.puzzleAtlasTable.Clear();
			
			this.uifolderTextureTable.Clear();
			this.wwwTextureTable.Clear();
			
			this.dicBuildingTextureQueue_.Clear();			
			
			cachedLoadedGameObjects_.Clear();			
			cachedLoadedSpineCharacter.Clear();
			loadedMapPiece_.Clear();

			// The building UI and tutorial step prefabs are loaded again on their next use, while
			// the default picture and completion particle stay cached.
			cachedBuildingUI_ = null;
			cachedTutorialStep_ = null;

			// Pending downloads are stopped so they don't write textures back into the table just
			// cleared; with the cache references dropped, UnloadUnusedAssets can release those
			// assets.
			StopAllCoroutines();

			Resources.UnloadUnusedAssets();
		}
		
		public uMapCharacter InstantiateMapCharacter()
		{
			string path = "PJS/Prefabs/Map/MapCharacter";
			// Loaded on every call without caching, unlike the tutorial step and completion
			// particle prefabs.
			uMapCharacter mapCharacter = Resources.Load<uMapCharacter>( path );
			
			uMapCharacter objCopy = GameObject.Instantiate<uMapCharacter>( mapCharacter );
			
			return objCopy;
		}
		
		public GameObject InstantiateBuildingCompletedParticle()
		{
			if( cachedBuildingCompletedParticle == null )
			{
				cachedBuildingCompletedParticle = Resources.Load( "PJS/Prefabs/BuildingRestore/Particle_BuildingCompleted" ) as GameObject;
			}	
			
			GameObject objCopy = GameObject.Instantiate<GameObject>( cachedBuildingCompletedParticle );
			
			return objCopy;
		}
		
		public uBuildingRestoreStateElement InstantiateBuildingRestoreStateElement()
		{
			string path = "PJS/Prefabs/BuildingRestore/BuildingRestoreStateElement";
			uBuildingRestoreStateElement element = Resources.Load<uBuildingRestoreStateElement>( path );
			
			uBuildingRestoreStateElement objCopy = GameObject.Instantiate<uBuildingRestoreStateElement>( element );
			
			return objCopy;
		}
		
		public Texture LoadDefaultPicture()
		{
			// Loaded once from Common/Textures/FakePicture/ and reused by every fallback in the
			// picture download code.
			if( cachedDefaultPicture == null )
			{
				cachedDefaultPicture = LoadFakePcture( defaultPictureName );
			}
			
			return cachedDefaultPicture;
		}

		public uTutorialStep InstantiateTutorialStep()
		{
			string prefabName = "TutorialStep";

			string path = "PJS/Prefabs/Tutorial/" + prefabName;
			if( cachedTutorialStep_ == null )
			{
				cachedTutorialStep_ = Resources.Load<uTutorialStep>( path );
			}

			uTutorialStep objCopy = GameObject.Instantiate<uTutorialStep>( cachedTutorialStep_ );

			return objCopy;
		}

		public MapQuestIcon LoadMapQuestIcon()
		{
			string path = "PJS/Prefabs/Quest/QuestIcon";

			// Returns the prefab itself, not an instance, leaving instantiation to the caller.
			MapQuestIcon mapQuestIcon = Resources.Load<MapQuestIcon>( path );

			return mapQuestIcon;
		}

		public Texture LoadQuestIconImg (int midx)
		{
			if (!this.questIconImageTable.ContainsKey (midx)) {
				// Builds the full path directly, e.g. midx 12 gives
				// "Common/Character/12/icon_quest"; null results are cached too.
				string path = CharacterFolder + midx + SEPERATOR + ICONQUEST;
				this.questIconImageTable.Add (midx, Resources.Load<Texture> (path));
			}
			return this.questIconImageTable [midx];
		}
		#region [ Option ]
		public uLanguageSelectButton InstantiateLanguageButton()
		{
			string path = "PJS/Prefabs/Option/LanguageSelectButton";
			uLanguageSelectButton element = Resources.Load<uLanguageSelectButton>( path );
			
			uLanguageSelectButton objCopy = GameObject.Instantiate<uLanguageSelectButton>( element );
			
			return objCopy;

		}
		#endregion
	}
}
