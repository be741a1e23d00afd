/*
 * Builds and drives a match-3 play field from stage data. Open decrypts a stage text resource into
 * stageInfo and the per-slot layout grid. Init turns that grid into Cell objects with their
 * layered pieces and adds blueprint or material pieces for find missions. CreateBlock and the
 * shuffle methods then fill or rearrange blocks until no line is already formed but at least one
 * move exists. Match checks sort the shared cellList and reset each cell's match state before
 * asking each Cell to test patterns in a fixed priority order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using EveryPang.Game.Define;
using Evdanix;
using Util = Evdanix.Util;
using EveryPang.OutGame;

namespace EveryPang.Game
{
	public class GameStageManager : MonoBehaviour
	{	
		/// <summary>
		/// Cached scene instance. GetInstance fills it lazily, and OnDestroy clears it so the next
		/// access searches the scene again.
		/// </summary>
		protected static GameStageManager _instance = null;					
		
		/// <summary>
		/// Results returned by CheckMatch. CreateBlock and ShuffleBlock(List) keep repeating while
		/// the result is MATCH_RESULT_IMMEDIATELY, so a board never starts with a line already
		/// formed.
		/// </summary>
		private const int MATCH_RESULT_NONE			= 0;	// 매치 없음
		private const int MATCH_RESULT_IMMEDIATELY	= 1;	// 즉시 매치
		public const float cellSize = StageInfo.cellSize;
		
		/// <summary>
		/// Parents for spawned objects. Init puts Cells under cellRoot and dummies, devices and
		/// material dummies under blockRoot. Hidings, backs, skins and fronts go under their own
		/// roots, and CreateBoss puts the boss prefab under bossRoot.
		/// </summary>
		public Transform	cellRoot;				// 셀 Root
		public Transform	blockRoot;				// 블럭 Root
		public Transform	hidingRoot;				// HidingObject Root						
        public Transform	backRoot;				// Back Root
		public Transform	skinRoot;				// Skin Root
		public Transform	frontRoot;				// Front Root
		public Transform	bossRoot;				// Boss Root
		
		[HideInInspector]
		public StageInfo 			 stageInfo			= new StageInfo();	// 스테이지 정보
		/// <summary>
		/// Layout grid indexed [x, y]. ParsingStageDisposeInfos fills it in x-major order from the
		/// stage file. Init reads it to build the field, and CreateBlock rereads it by cell coord
		/// to tell layout-fixed blocks from generated ones.
		/// </summary>
		public StageDisposeInfo[,] stageDisposeInfos	= new StageDisposeInfo[StageInfo.xCellCount, StageInfo.yCellCount];		// 스테이지 배치 정보

		/// <summary>
		/// Built by Init and indexed [x, y]. It is null before Init and after OnDestroy, and
		/// several methods use that null as a "no field yet" guard before touching cells.
		/// </summary>
		public Cell[,] 				cellArray 	= null;	// 게임 필드 셀 배열
		/// <summary>
		/// Same cells as cellArray, keyed by cell name. CheckMatch and CheckEnableMatch sort its
		/// list in place with Cell.SortComparer, so later loops over cellList.list follow that
		/// order rather than grid order.
		/// </summary>
		public ListEx<string, Cell> cellList	= new ListEx<string, Cell>();	// 셀 리스트
		public BossBase				boss		{ get; private set; }
		
		/// <summary>
		/// Holds the first ANIMAL_BOX device found for each block type during Init. Later boxes of
		/// the same type are still linked to their cells but are not entered here; animalLockDic
		/// works the same way for ANIMAL_LOCK.
		/// </summary>
		public Dictionary<BlockInfo.Type, DeviceAnimalBox> animalBoxDic = new Dictionary<BlockInfo.Type, DeviceAnimalBox>();
		public Dictionary<BlockInfo.Type, DeviceAnimalLock> animalLockDic = new Dictionary<BlockInfo.Type, DeviceAnimalLock>();	
		
		//----------------------------------------------------------------------------------
		// 외부 참조 변수 프로퍼티
		//----------------------------------------------------------------------------------			
		public static GameStageManager I
		{ 
			get 
			{
				return GetInstance();
			}
		}
		//----------------------------------------------------------------------------------
		#region 오브젝트 메소드
		protected static GameStageManager GetInstance ()
		{
			// Searches the scene only while the cache is empty. FindObjectOfType returns null when
			// no GameStageManager exists, and the property then returns null as well.
			if (_instance == null) 
			{
				_instance = FindObjectOfType(typeof(GameStageManager)) as GameStageManager;
			}

			return _instance;
		}
		//----------------------------------------------------------------------------------
		// 초기화
		void OnDestroy()
		{
			// Drops references to cells in both the grid and the list and resets the singleton.
			// Unlike RemoveAllCell, it does not call Destroy on the cell objects.
			if(cellArray != null)
			{
				for(int i = 0; i < StageInfo.xCellCount; ++i)
				{
					for(int j = 0; j < StageInfo.yCellCount; ++j)
					{
						cellArray[i,j] = null;
					}
				}
			}
		
			cellArray = null;

			for(int i = 0; i < cellList.list.Count; ++i)
			{
				cellList.list[i] = null;
			}
			cellList.Clear();

			_instance = null;
		}
        #endregion
		//----------------------------------------------------------------------------------		
		#region 셀 초기화
		// 초기화
		public void Init () 
		{
			// Screen-space layout of the grid. The 84-unit gap also appears in GetCell, so both
			// values must change together or position lookups will drift from the drawn cells.
			float 	cellStartX 	= -18;
			float 	cellStartY 	= 930;
			float	cellGap		= 84f;

			// Shifts the start point so the used part of the grid is centered. Example: one empty
			// column on the left and none on the right gives cellLeft 1 and cellRight 0, so X
			// moves by (0-1)*84/2 = -42, half a cell left. Two empty rows on top and none below
			// give cellStartY -= (0-2)*84/2, raising the grid by 84.
			if(stageInfo.alignToCenter == true)
			{
				Rect cellRect = GetCellRect();

				int	cellTop		= (int)cellRect.yMin;
				int cellBottom 	= StageInfo.yCellCount-1 - (int)cellRect.yMax;

				int cellLeft	= (int)cellRect.xMin;
				int cellRight 	= StageInfo.xCellCount-1 - (int)cellRect.xMax;			

				cellStartX += ((cellRight - cellLeft) * cellGap) / 2.0f;
				cellStartY -= ((cellBottom - cellTop) * cellGap) / 2.0f;
			}


			// 셀 모두 제거
			RemoveAllCell();
			// Counts blueprint pieces already placed by the layout, indexed by the HidingInfo.Size
			// cast to int. The FIND pass subtracts these counts from addMaterialCount so it only
			// adds the remainder.
			int[] hidingCount = new int[3];
			
			//-------------------------
			// 소재 추가
			//-------------------------
			int 	existMaterialCount 	= 0;

			// Despite their names, the outer yIdx walks the first grid index, which is the X
			// position, and the inner xIdx walks the second index, which is the Y position. So
			// cellArray[yIdx, xIdx] is [x, y].
			cellArray = new Cell[StageInfo.xCellCount, StageInfo.yCellCount];
			// 전체 셀 크기 만큼 반복
			for(int yIdx = 0; yIdx < StageInfo.xCellCount; ++yIdx)
			{
				for(int xIdx = 0; xIdx < StageInfo.yCellCount; ++xIdx)
				{
					// Reads every layer for this slot. Each layer is spawned only when its type
					// matches one of the branches below.
					CellInfo  	cellInfo  	= stageDisposeInfos[yIdx, xIdx].cellInfo;
					BlockInfo 	blockInfo 	= stageDisposeInfos[yIdx, xIdx].blockInfo;
					DummyInfo	dummyInfo	= stageDisposeInfos[yIdx, xIdx].dummyInfo;
					DeviceInfo 	deviceInfo 	= stageDisposeInfos[yIdx, xIdx].deviceInfo;
					HidingInfo	hidingInfo	= stageDisposeInfos[yIdx, xIdx].hidingInfo;
					BackInfo	backInfo	= stageDisposeInfos[yIdx, xIdx].backInfo;
					SkinInfo	skinInfo	= stageDisposeInfos[yIdx, xIdx].skinInfo;
					FrontInfo	frontInfo	= stageDisposeInfos[yIdx, xIdx].frontInfo;

					float xPos = cellStartX + (yIdx * cellGap);				
					float yPos = cellStartY - (xIdx * cellGap);

					// 셀 생성
					GameObject __cell = GameObjectManager.I.CreateGameObject( "Object", "Cell" );		
					__cell.transform.SetParent( cellRoot );
					__cell.transform.position = new Vector3( xPos, yPos, 0);

					Cell __linkCell	= __cell.GetComponent<Cell>();
					__linkCell.SetCell( cellInfo, new Point(yIdx, xIdx) );
					
					cellArray[yIdx,xIdx] = __linkCell;
					cellList.Add( __linkCell.cellName, __linkCell );
					
					// 블록 생성 및 랜덤 블록 배치
					if( blockInfo.type != BlockInfo.Type.NONE &&
					    blockInfo.type != BlockInfo.Type.RANDOM )
					{
						// Only layout-fixed block types are spawned here. NONE and RANDOM slots
						// are left empty for CreateBlock, which fills them with generated blocks.
						__linkCell.CreateBlock(blockInfo);
						__linkCell.linkBlock.SetAdvent(false);
			   		}


					// 더미 배치
					if(dummyInfo.type == DummyInfo.Type.HAY)
					{
						// The dummy branches differ only in the prefab name. A dummy type not
						// listed in this chain, such as MATERIAL, gets no object from the layout
						// here.
						GameObject __dummy = GameObjectManager.I.CreateGameObject( "Object", "Dummy_Hay" );			
						__dummy.transform.SetParent( blockRoot );					
		                __dummy.transform.position = __linkCell.transform.position;						
		                DummyBase __linkDummy = __dummy.GetComponent<DummyBase>();                            
		                __linkDummy.SetDummy( dummyInfo );

						__linkCell.SetLinkDummy(__linkDummy);
					}
					else if(dummyInfo.type == DummyInfo.Type.EGG_WORKER)
					{
						GameObject __dummy = GameObjectManager.I.CreateGameObject( "Object", "Dummy_EggWorker" );			
						__dummy.transform.SetParent( blockRoot );					
		                __dummy.transform.position = __linkCell.transform.position;						
		                DummyBase __linkDummy = __dummy.GetComponent<DummyBase>();                            
		                __linkDummy.SetDummy( dummyInfo );

						__linkCell.SetLinkDummy(__linkDummy);
					}
					else if(dummyInfo.type == DummyInfo.Type.ROCKS)
					{
						GameObject __dummy = GameObjectManager.I.CreateGameObject( "Object", "Dummy_Rocks" );			
						__dummy.transform.SetParent( blockRoot );					
		                __dummy.transform.position = __linkCell.transform.position;						
		                DummyBase __linkDummy = __dummy.GetComponent<DummyBase>();                            
		                __linkDummy.SetDummy( dummyInfo );

						__linkCell.SetLinkDummy(__linkDummy);
					}
					else if(dummyInfo.type == DummyInfo.Type.TURRET)
					{
						GameObject __dummy = GameObjectManager.I.CreateGameObject( "Object", "Dummy_Turret" );			
						__dummy.transform.SetParent( blockRoot );					
		                __dummy.transform.position = __linkCell.transform.position;						
		                DummyBase __linkDummy = __dummy.GetComponent<DummyBase>();                            
		                __linkDummy.SetDummy( dummyInfo );
						
						__linkCell.SetLinkDummy(__linkDummy);
					}
					else if(dummyInfo.type == DummyInfo.Type.COLOR_BOX)
					{
						GameObject __dummy = GameObjectManager.I.CreateGameObject( "Object", "Dummy_ColorBox" );			
						__dummy.transform.SetParent( blockRoot );					
		                __dummy.transform.position = __linkCell.transform.position;						
		                DummyBase __linkDummy = __dummy.GetComponent<DummyBase>();                            
		                __linkDummy.SetDummy( dummyInfo );
						
						__linkCell.SetLinkDummy(__linkDummy);
					}
					
					// 장치 배치
					if(deviceInfo.type == DeviceInfo.Type.ANIMAL_BOX)
					{
						// Devices are parented under blockRoot at the cell position and linked to
						// the cell, like dummies. ANIMAL_BOX and ANIMAL_LOCK are also registered
						// by block type.
						GameObject __device = GameObjectManager.I.CreateGameObject( "Object", "Device_AnimalBox" );			
						__device.transform.SetParent( blockRoot );					
		                __device.transform.position = __linkCell.transform.position;						
		                DeviceBase __linkDevice = __device.GetComponent<DeviceBase>();                            
		                __linkDevice.SetDevice( deviceInfo );

						__linkCell.SetLinkDevice(__linkDevice);

						if(animalBoxDic.ContainsKey(deviceInfo.blockType) == false)
						{
							// ContainsKey guards Add, which would throw on a second device of the
							// same block type. The first one in scan order wins.
							animalBoxDic.Add(deviceInfo.blockType, __linkDevice as DeviceAnimalBox);
						}
					}
					else if(deviceInfo.type == DeviceInfo.Type.HYPNOTICS)
					{
						GameObject __device = GameObjectManager.I.CreateGameObject( "Object", "Device_Hypnotics" );			
						__device.transform.SetParent( blockRoot );					
		                __device.transform.position = __linkCell.transform.position;						
		                DeviceBase __linkDevice = __device.GetComponent<DeviceBase>();                            
		                __linkDevice.SetDevice( deviceInfo );

						__linkCell.SetLinkDevice(__linkDevice);
					}
					else if(deviceInfo.type == DeviceInfo.Type.ANIMAL_LOCK)
					{
						GameObject __device = GameObjectManager.I.CreateGameObject( "Object", "Device_AnimalLock" );			
						__device.transform.SetParent( blockRoot );					
		                __device.transform.position = __linkCell.transform.position;						
		                DeviceBase __linkDevice = __device.GetComponent<DeviceBase>();                            
		                __linkDevice.SetDevice( deviceInfo );

						__linkCell.SetLinkDevice(__linkDevice);

						if(animalLockDic.ContainsKey(deviceInfo.blockType) == false)
						{
							animalLockDic.Add(deviceInfo.blockType, __linkDevice as DeviceAnimalLock);
						}
					}

					// 히딩 배치
					if(hidingInfo.type == HidingInfo.Type.BLUEPRINT)
					{
						// Blueprint pieces set in the layout are created one cell at a time.
						// Whatever group data the layout gave is passed through unchanged.
						GameObject __hiding = GameObjectManager.I.CreateGameObject( "Object", "Hiding_Material" );			
						__hiding.transform.SetParent( hidingRoot );					
		                __hiding.transform.position = __linkCell.transform.position;						
		                HidingBase __linkHiding = __hiding.GetComponent<HidingBase>();                            
		                __linkHiding.SetHiding( hidingInfo );
						
						__linkCell.SetLinkHiding(__linkHiding);

						// The size enum is used directly as an index, so its value must stay
						// within the three slots of hidingCount.
						hidingCount[(int)hidingInfo.size]++;
					}

					// 뒷판 추가
					if(backInfo.type == BackInfo.Type.POISON)
					{
						// Back layers matter for the FIND pass below, which only places new
						// blueprints on cells whose back is POISON.
						GameObject __back = GameObjectManager.I.CreateGameObject( "Object", "Back_Poison" );			
						__back.transform.SetParent( backRoot );					
		                __back.transform.position = __linkCell.transform.position;						
		                BackBase __linkBack = __back.GetComponent<BackBase>();                            
		                __linkBack.SetBack( backInfo );

						__linkCell.SetLinkBack(__linkBack);
					}
					else if(backInfo.type == BackInfo.Type.ANTIDOTES)
					{
						GameObject __back = GameObjectManager.I.CreateGameObject( "Object", "Back_Antidotes" );			
						__back.transform.SetParent( backRoot );					
		                __back.transform.position = __linkCell.transform.position;						
		                BackBase __linkBack = __back.GetComponent<BackBase>();                            
		                __linkBack.SetBack( backInfo );
						
						__linkCell.SetLinkBack(__linkBack);
					}

					// 외피 스킨
					if(skinInfo.type == SkinInfo.Type.HYPNOSIS)
					{
						GameObject __skin = GameObjectManager.I.CreateGameObject( "Object", "Skin_Hypnosis" );			
						__skin.transform.SetParent( skinRoot );					
		                __skin.transform.position = __linkCell.transform.position;						
		                SkinBase __linkSkin = __skin.GetComponent<SkinBase>();                            
		                __linkSkin.SetSkin( skinInfo );

						__linkCell.SetLinkSkin(__linkSkin);
					}
					
					// 전면 추가
					if (frontInfo.type == FrontInfo.Type.ICE) 
					{
						// Ice front. When its info is flagged material, the cell's contents are
						// replaced by a material dummy.
						GameObject __front = GameObjectManager.I.CreateGameObject( "Object", "Front_Ice" );
						__front.transform.SetParent(frontRoot);
						__front.transform.position = __linkCell.transform.position;
						FrontBase __linkFront = __front.GetComponent<FrontBase>();
						__linkFront.SetFront(frontInfo);
						
						__linkCell.SetLinkFront(__linkFront);


						// 소재 추가
						if(frontInfo.material == true)
						{
							// A material ice cell gives up any layout block or dummy in favour of
							// a level-1 MATERIAL dummy. Each one raises existMaterialCount, which
							// lowers how many FIND_ICE adds later.
							if(__linkCell.linkBlock != null)
							{
								__linkCell.linkBlock.Destroy();
							}

							if(__linkCell.linkDummy != null)
							{
								__linkCell.linkDummy.Destroy();
							}
							
							DummyInfo __dummyInfo = new DummyInfo();
							__dummyInfo.type = DummyInfo.Type.MATERIAL;
							__dummyInfo.level = 1;

							GameObject __dummy = GameObjectManager.I.CreateGameObject( "Object", "Dummy_Material" );			
							__dummy.transform.SetParent( blockRoot );					
			                __dummy.transform.position = __linkCell.transform.position;						
			                DummyBase __dummyBase = __dummy.GetComponent<DummyBase>();                            
			                __dummyBase.SetDummy( __dummyInfo );
							
							__linkCell.SetLinkDummy(__dummyBase);
							++existMaterialCount;
						}
					}
					else if (frontInfo.type == FrontInfo.Type.LOCKED) 
					{
						GameObject __front = GameObjectManager.I.CreateGameObject( "Object", "Front_Locked" );
						__front.transform.SetParent(frontRoot);
						__front.transform.position = __linkCell.transform.position;
						FrontBase __linkFront = __front.GetComponent<FrontBase>();
						__linkFront.SetFront(frontInfo);
						
						__linkCell.SetLinkFront(__linkFront);
					}
				}
			}

			//-------------------------
			// 설계도 배치
			//-------------------------
			if(stageInfo.missionInfo.missioinType == MissionInfo.MissionType.FIND)
			{
				// 해당 타입의 설계도갯수 만큼 반복
				for(int hidingTypeIdx = stageInfo.missionInfo.addMaterialCount.Length-1; hidingTypeIdx >= 0; --hidingTypeIdx)
				{
					// Number still needed for this size, found by subtracting layout-placed pieces
					// from the mission's count. Example: addMaterialCount[1] = 3 with one size-1
					// blueprint already in the layout gives 2. A zero or negative result adds
					// nothing. The outer loop runs from the largest size index down, so larger
					// pieces are placed first.
					int createCount = stageInfo.missionInfo.addMaterialCount[hidingTypeIdx] - hidingCount[hidingTypeIdx];

					for(int createIdx = 0; createIdx < createCount; ++createIdx)
					{
						// The candidate list is rebuilt for each piece, because the previous
						// placement set linkHiding on the cells it covered.
						List<Cell> findCellList = new List<Cell>();

						// 설계도 추가 가능한 위치 찾기
						for(int cellIdx = 0; cellIdx < cellList.list.Count; ++cellIdx)
						{
							Cell __cell = cellList.list[cellIdx];
							bool enableAdd = true;
							
							// A size index n covers an (n+1) by (n+1) block of cells reached
							// through GetNearCell(x, y) from the candidate, so size 1 covers 4
							// cells. Every covered cell must exist, be used, have no hiding and
							// have a POISON back. The inner break only leaves the inner loop, so
							// the outer condition also tests enableAdd.
							for(int xIdx = 0; xIdx <= hidingTypeIdx && enableAdd == true; ++xIdx)
							{
								for(int yIdx = 0; yIdx <= hidingTypeIdx; ++yIdx)
								{
									Cell __nearCell = __cell.GetNearCell(xIdx, yIdx);
									if(__nearCell == null ||
									   __nearCell.cellInfo.type == CellInfo.Type.NONE ||
									   __nearCell.linkHiding != null ||
									   __nearCell.linkBack == null ||
									   __nearCell.linkBack.backInfo.type != BackInfo.Type.POISON)
									{
										enableAdd = false;
										break;
									}
								}
							}
							
							if(enableAdd == false)	continue;
							
							findCellList.Add( __cell );
						}
						
						// 추가 가능한 위치가 있으면
						if(findCellList.Count > 0)
						{
							// 추가할 위치 선택
							int findIdx = UnityEngine.Random.Range(0, findCellList.Count);
							// When no cell qualifies, the outer Count check skips this piece
							// silently and the mission gets fewer pieces than requested.
							Cell addCell = findCellList[findIdx];
							
							// 설계도 정보
							HidingInfo hidingInfo = new HidingInfo();
							hidingInfo.type = HidingInfo.Type.BLUEPRINT;
							hidingInfo.size = (HidingInfo.Size)hidingTypeIdx;
							// The chosen cell is the benchmark. groupCoordList gathers every
							// covered coord and is stored only on the benchmark's info.
							hidingInfo.benchmarkCoord = addCell.coord;

							for(int xIdx = 0; xIdx <= hidingTypeIdx; ++xIdx)
							{
								for(int yIdx = 0; yIdx <= hidingTypeIdx; ++yIdx)
								{
									Cell addNearCell = addCell.GetNearCell(xIdx, yIdx);
									hidingInfo.groupCoordList.Add(addNearCell.coord);
								}
							}

							// 설계도 추가
							for(int xIdx = 0; xIdx <= hidingTypeIdx; ++xIdx)
							{
								for(int yIdx = 0; yIdx <= hidingTypeIdx; ++yIdx)
								{
									Cell addNearCell = addCell.GetNearCell(xIdx, yIdx);
									
									GameObject __hiding = GameObjectManager.I.CreateGameObject( "Object", "Hiding_Material" );			
									__hiding.transform.SetParent( hidingRoot );					
					                __hiding.transform.position = addNearCell.transform.position;						
					                HidingBase __linkHiding = __hiding.GetComponent<HidingBase>();     
									// The benchmark piece receives the full info with the group
									// list. The other pieces get fresh infos of the same type and
									// size that point back to the same benchmark coord but carry
									// no group list.
									if(xIdx == 0 && yIdx == 0)
					                	__linkHiding.SetHiding( hidingInfo );
									else
									{
										HidingInfo linkHidingInfo = new HidingInfo();
										linkHidingInfo.type = HidingInfo.Type.BLUEPRINT;
										linkHidingInfo.size = (HidingInfo.Size)hidingTypeIdx;
										linkHidingInfo.benchmarkCoord = addCell.coord;
										__linkHiding.SetHiding( linkHidingInfo );
									}
									
									addNearCell.SetLinkHiding(__linkHiding);
								}
							}
						}
					}
				}
			}
			else if(stageInfo.missionInfo.missioinType == MissionInfo.MissionType.FIND_ICE)
			{
				// Candidates for FIND_ICE are used cells with plain, non-material ice that do not
				// already hold a MATERIAL block or dummy.
				List<Cell>	findCellList = new List<Cell>();

				for(int idx = 0; idx < cellList.list.Count; ++idx)
				{
					Cell cell = cellList.list[idx];
					if(cell == null) continue;
					if(cell.cellInfo.type == CellInfo.Type.NONE) continue;
					if(cell.linkFront == null) continue;
					if(cell.linkFront.frontInfo.type != FrontInfo.Type.ICE) continue;
					if(cell.linkFront.frontInfo.material == true) continue;

					if(cell.linkBlock != null && cell.linkBlock.blockInfo.type == BlockInfo.Type.MATERIAL) continue;
					if(cell.linkDummy != null && cell.linkDummy.dummyInfo.type == DummyInfo.Type.MATERIAL) continue;

					findCellList.Add( cell );
				}

				// Goal minus materials already set by the layout. Example: goalValue 5 with 2
				// material ice cells from the layout adds 3.
				int createCount = stageInfo.missionInfo.goalValue - existMaterialCount;

				for(int idx = 0; idx < createCount; ++idx)
				{
					int findIdx = UnityEngine.Random.Range(0, findCellList.Count);
					Cell __cell = findCellList[findIdx];

					// Marks the ice as material, then replaces the cell's contents exactly as the
					// layout-flagged case in the main loop does.
					__cell.linkFront.frontInfo.material = true;

					if(__cell.linkBlock != null)
					{
						__cell.linkBlock.Destroy();
					}
	
					if(__cell.linkDummy != null)
					{
						__cell.linkDummy.Destroy();
					}
					
					DummyInfo __dummyInfo = new DummyInfo();
					__dummyInfo.type = DummyInfo.Type.MATERIAL;
					__dummyInfo.level = 1;
	
					GameObject __dummy = GameObjectManager.I.CreateGameObject( "Object", "Dummy_Material" );			
					__dummy.transform.SetParent( blockRoot );					
	                __dummy.transform.position = __cell.transform.position;						
	                DummyBase __dummyBase = __dummy.GetComponent<DummyBase>();                            
	                __dummyBase.SetDummy( __dummyInfo );
					
					__cell.SetLinkDummy(__dummyBase);

					// Removing the pick keeps a cell from receiving a second material.
					findCellList.RemoveAt(findIdx);
				}
			}
		}
		//----------------------------------------------------------------------------------
		// 모든 셀 제거
		private void RemoveAllCell()
		{
			// Nothing to remove before the first Init. Only cell GameObjects are destroyed here;
			// the grid and list are then reset.
			if(cellArray == null)	return;

			// 전체 셀 제거
			for(int i=0; i<cellList.list.Count; ++i)
			{
				Destroy(cellList.list[i].gameObject);
			}

			cellArray = null;
			cellList.Clear();
		}
        #endregion
		//----------------------------------------------------------------------------------
		#region 블럭 생성		
		// 빈 셀에 블록 개체 생성
		public void CreateBlock()
		{
			// No grid means no field has been built yet.
			if(cellArray == null)	return;

			BlockInfo __blockInfo = new BlockInfo();
			// Each attempt first destroys blocks on cells whose layout slot is NONE or RANDOM,
			// i.e. blocks generated by the previous attempt, while keeping layout-fixed ones. It
			// then refills empty cells. The loop repeats until some move is possible and no line
			// is formed yet.
			do
			{
				for(int idx = 0; idx < cellList.list.Count; ++idx)
				{
					Cell		cell 		= cellList.list[idx];
					// The layout is read before the null check on cell. The layout type, not the
					// current block, decides whether this block was generated.
					BlockInfo 	blockInfo 	= stageDisposeInfos[cell.coord.x, cell.coord.y].blockInfo;
					
					if(cell == null)						continue;
					if(cell.linkBlock == null)				continue;
					if(blockInfo.type != BlockInfo.Type.NONE &&
						blockInfo.type != BlockInfo.Type.RANDOM)		continue;
					
					cell.linkBlock.Destroy();
				}


				// 전체 블럭 중에 비어있는 셀 순환
				for(int yIdx = 0; yIdx < StageInfo.yCellCount; ++yIdx)
				{
					for(int xIdx = 0; xIdx < StageInfo.xCellCount; ++xIdx)
					{
						Cell		cell 		= cellArray[xIdx, yIdx];
						BlockInfo 	blockInfo 	= stageDisposeInfos[xIdx, yIdx].blockInfo;

						if(cell == null)					continue;
						if(cell.cellInfo.type == CellInfo.Type.NONE)	continue;
						if(cell.linkBlock != null)			continue;
						if(cell.linkDummy != null)			continue;
						if(cell.linkDevice != null)			continue;

						// Empty cells are filled when the stage asks for a full start or the slot
						// is RANDOM. Otherwise NONE slots stay empty, and cells with a dummy or
						// device are never filled.
						if(stageInfo.startFillBlock == true || blockInfo.type == BlockInfo.Type.RANDOM)
						{
							while(true)
							{
								// Draws types until the new block would not complete three in a
								// line with two same-type blocks on one side. Example: if the two
								// cells above already hold type A and A is drawn, it is drawn
								// again.
								__blockInfo.type = stageInfo.createMatchBlockInfo.GetBlockType();

								if(CheckBlockMatch(__blockInfo.type, cell.coord) == false)										break;		
							}

							// Only RANDOM slots carry their layout special into the generated
							// block. startFillBlock fills are always plain.
							if (blockInfo.type == BlockInfo.Type.RANDOM) 
							{
								__blockInfo.special = blockInfo.special;
							} 
							else 
							{
								__blockInfo.special = BlockInfo.Special.NONE;
							}

							__blockInfo.rocksFlag = blockInfo.rocksFlag;
							__blockInfo.rocksCursor = blockInfo.rocksCursor;

							cell.CreateBlock(__blockInfo);
							cell.linkBlock.SetAdvent(false);
						}
					}
				}
				//---------------------------------	
			} while (CheckEnableMatch() == false || CheckMatch() == MATCH_RESULT_IMMEDIATELY);
			//---------------------------------	
		}
		//----------------------------------------------------------------------------------
		#endregion
		//----------------------------------------------------------------------------------
		#region 보스 생성
		public void CreateBoss()
		{
			// Creates the boss for the first benchmark boss info found in x-major order. It loads
			// the prefab by id from Resources, links it to that cell and returns, so at most one
			// boss is created per call.
			for(int xIdx = 0; xIdx < StageInfo.xCellCount; ++xIdx)
			{
				for(int yIdx = 0; yIdx < StageInfo.yCellCount; ++yIdx)
				{
					StageDisposeInfo stageDisposeInfo = stageDisposeInfos[xIdx, yIdx];
					if(stageDisposeInfo.bossInfo.type == BossInfo.Type.NONE)	continue;
					if(stageDisposeInfo.bossInfo.IsBenchmark() == false)	continue;

					// 추가될 위치의 셀 선택
					Cell benchmarkCell = cellArray[xIdx, yIdx];
					
					// 보스 생성
					string filePath = string.Format("LHH/Boss/Boss_{0}", stageDisposeInfo.bossInfo.id);
					GameObject createBoss = Instantiate( Resources.Load<GameObject>(filePath) );
					createBoss.transform.SetParent(bossRoot);
					
					boss = createBoss.GetComponent<BossBase>();
					benchmarkCell.SetLinkBoss(boss, true);
					boss.SetBoss(stageDisposeInfo.bossInfo, stageInfo.missionInfo);
					
					return;					
				}
			}
		}
		
		/// <summary>
		/// Uses the same scan and the same first-match rule as CreateBoss. Returns null when the
		/// layout has no benchmark boss.
		/// </summary>
		public BossInfo GetBossInfo()
		{
			for(int xIdx = 0; xIdx < StageInfo.xCellCount; ++xIdx)
			{
				for(int yIdx = 0; yIdx < StageInfo.yCellCount; ++yIdx)
				{
					StageDisposeInfo stageDisposeInfo = stageDisposeInfos[xIdx, yIdx];
					if(stageDisposeInfo.bossInfo.type == BossInfo.Type.NONE)	continue;
					if(stageDisposeInfo.bossInfo.IsBenchmark() == false)	continue;
					
					return stageDisposeInfo.bossInfo;					
				}
			}

			return null;
		}
        //----------------------------------------------------------------------------------
        #endregion
		//----------------------------------------------------------------------------------
		#region 매치 관련함수
		// 블록 매치 확인
		private bool CheckBlockMatch(BlockInfo.Type block_type, EveryPang.Game.Define.Point cell_coord)
		{
			// Four pairs of cells: two above, two below, two left and two right of the coord. Only
			// runs in which the coord sits at one end are tested. Example: for (3,5), the first
			// pair is (3,3) and (3,4).
			Point[,] checkPoint = new Point[,]
			{
				{ new Point(cell_coord.x, cell_coord.y-2), new Point(cell_coord.x, cell_coord.y-1) },
				{ new Point(cell_coord.x, cell_coord.y+2), new Point(cell_coord.x, cell_coord.y+1) },
				{ new Point(cell_coord.x-2, cell_coord.y), new Point(cell_coord.x-1, cell_coord.y) },
				{ new Point(cell_coord.x+2, cell_coord.y), new Point(cell_coord.x+1, cell_coord.y) },			
			};

			for(int pointIdx = 0; pointIdx < 4; ++pointIdx)
			{
				if(CheckBlockType(block_type, checkPoint[pointIdx,0]) == true && 
				   CheckBlockType(block_type, checkPoint[pointIdx,1]) == true)
				   return true;
			}

			return false;
		}
		//----------------------------------------------------------------------------------		
		// 블록 타입과 같은지 확인
		private bool CheckBlockType(BlockInfo.Type block_type, EveryPang.Game.Define.Point cell_coord)
		{
			// Off-grid coords count as "not the same type", so pairs at the board edge never
			// match.
			if(cell_coord.x < 0 || cell_coord.y < 0)													return false;
			if(cell_coord.x >= StageInfo.xCellCount || cell_coord.y >= StageInfo.yCellCount)			return false;

			if(cell_coord.x < 0 || cell_coord.y < 0)													return false;
			if(cell_coord.x >= StageInfo.xCellCount || cell_coord.y >= StageInfo.yCellCount)			return false;
			
			// A position matches only if it holds a used cell with a block that IsMatchBlock
			// reports as matchable and whose type equals the drawn one.
			Cell checkCell = cellArray[cell_coord.x, cell_coord.y];
			if(checkCell == null)							return false;
			if(checkCell.cellInfo.type == CellInfo.Type.NONE)	return false;
			if(checkCell.linkBlock == null)					return false;
			if(checkCell.linkBlock.blockInfo.IsMatchBlock()== false)	return false;
			if(checkCell.linkBlock.blockInfo.type != block_type)		return false;
			
			return true;
		}
		//----------------------------------------------------------------------------------
		// 매치 확인
		public int CheckMatch()
		{
			// Sorts the list and resets every cell, then runs one pass per pattern in priority
			// order. Cells already claimed by an earlier pattern, by matchType or by a benchmark
			// link, are skipped, so higher-priority patterns keep them. Match state is left on the
			// cells for the caller.
			int checkResult = MATCH_RESULT_NONE;
			
			// Sort
			cellList.list.Sort(new Cell.SortComparer());

			// 매칭값 초기화
			for (int i = 0; i < cellList.list.Count; ++i)
			{
				cellList.list[i].InitMatchValue();
			}
			//---------------------------------

			// 메치 순서대로 확인
			MatchType[] checkMatchType = new MatchType[]{ 
				MatchType.BENEFIT, 
				MatchType.FIVE, 
				MatchType.CROSS, 
				MatchType.COLUMN, 
				MatchType.ROW, 
				MatchType.SQUARE, 
				MatchType.THREE
			};
			for(int i = 0; i < checkMatchType.Length; ++i)
			{
				for(int j = 0; j < cellList.list.Count; ++j)
				{
					Cell checkCell = cellList.list[j];
					
					if(checkCell == null)			continue;
					if(checkCell.cellInfo.type == CellInfo.Type.NONE)	continue;
					if(checkCell.matchType != MatchType.NONE)		continue;
					if(checkCell.matchBenchmarkCell != null)			continue;
					
					// Reset before each test, because a cell may hold partial values from an
					// earlier pattern that did not claim it.
					checkCell.InitMatchValue();
					checkCell.CheckMatch(checkMatchType[i]);
					
					if(checkCell.matchType != MatchType.NONE)
					{
						checkResult = MATCH_RESULT_IMMEDIATELY;
					}
				}
			}

			return checkResult;											
		}
		//----------------------------------------------------------------------------------
		// 매치 가능한 블록이 있는지 확인
		public bool CheckEnableMatch(HintInfo hint_info)
		{
			// The hint is cleared first, so a false result leaves it empty. On true it holds
			// whatever the successful Cell check wrote, and the search stops at the first possible
			// move.
			hint_info.benchmarkCell = null;
			hint_info.enableMatchCellList.Clear();
			hint_info.state = HintInfo.State.NO;

			// Sort
			cellList.list.Sort( new Cell.SortComparer() );

			for(int i=0; i<cellList.list.Count; ++i)
			{
				cellList.list[i].InitMatchValue();
			}
			//---------------------------------				

			MatchType[] checkMatchType = new MatchType[]{ 
				MatchType.BENEFIT, 
				MatchType.FIVE, 
				MatchType.CROSS, 
				MatchType.COLUMN, 
				MatchType.ROW, 
				MatchType.SQUARE, 
				MatchType.THREE
			};
			for(int i = 0; i < checkMatchType.Length; ++i)
			{
				for(int j = 0; j < cellList.list.Count; ++j)
				{
					Cell checkCell = cellList.list[j];
					
					if(checkCell == null)						continue;
					if(checkCell.cellInfo.type == CellInfo.Type.NONE)			continue;
					if(checkCell.linkBlock == null)				continue;
					if(checkCell.CheckEnableMatch(checkMatchType[i], hint_info) == true)
					{
						return true;
					}
				}
			}
			
			// Special-block combinations are tried only after every pattern has failed for every
			// cell.
			for(int j = 0; j < cellList.list.Count; ++j)
			{
				Cell checkCell = cellList.list[j];
				
				if(checkCell == null)					continue;
				if(checkCell.cellInfo.type == CellInfo.Type.NONE)	continue;
				if(checkCell.linkBlock == null)			continue;
				if(checkCell.CheckEnableSpecialMatch(hint_info) == true)	
				{
					return true;
				}
			}

			return false;
		}		
		//----------------------------------------------------------------------------------		
		// 매치 가능한 블록이 있는지 확인
		public bool CheckEnableMatch()
		{
			// Overload for callers that only need the yes/no answer. The hint is discarded.
			HintInfo hintInfo = new HintInfo();
			return CheckEnableMatch (hintInfo);
		}
		//----------------------------------------------------------------------------------		
		// 섞기 연산을 했을 시에 매치되는게 하나라도 존재 하는지 확인 
		private bool CheckEnableShuffleBlock(List<Cell> shuffle_cell_list) 
		{
			// First test: whether moving another candidate's block into a neighbor slot of a cell
			// would allow a match whose benchmark cell can be shuffled. Fallback: true when any
			// candidate can be shuffled and some block type appears at least three times among the
			// candidates.
			if(cellArray == null)	return false;
			
			HintInfo hintInfo = new HintInfo();

			// 셀들이 서로 섞였을때 매치가 되냐
			for(int cellIdx = 0; cellIdx < shuffle_cell_list.Count; ++cellIdx)
			{
				Cell cell = shuffle_cell_list[cellIdx];

				for(int otherCellIdx = 0; otherCellIdx < shuffle_cell_list.Count; ++otherCellIdx)
				{
					if(cellIdx == otherCellIdx)	continue;

					Cell otherCell = shuffle_cell_list[otherCellIdx];

					// 주변 셀에 옮겼을 때 매치가 되냐
					Cell[] nearCells = new Cell[]{ cell.topCell, cell.bottomCell, cell.leftCell, cell.rightCell };
					for(int nearIdx = 0; nearIdx < nearCells.Length; ++nearIdx)
					{
						Cell nearCell = nearCells[nearIdx];
						if(nearCell == null)	continue;

						if(nearCell.CheckEnableMatch(otherCell, hintInfo) == true &&
						   hintInfo.benchmarkCell.CheckEnableShuffle() == true)
						{
							return true;
						}
					}
				}
			}

			// 섞을 수 있는게 3개 이상이면 
			int[] shuffleBlockTypeCount = new int[7];
			bool existShuffle = false;
			for(int cellIdx = 0; cellIdx < shuffle_cell_list.Count; ++cellIdx)
			{
				Cell cell = shuffle_cell_list[cellIdx];

				shuffleBlockTypeCount[(int)cell.linkBlock.blockInfo.type-2]++;

				if(existShuffle == false && cell.CheckEnableShuffle() == true)
					existShuffle = true;
			}
			
			if(existShuffle == true)
			{
				for(int i=0; i<shuffleBlockTypeCount.Length; ++i)
				{
					if(shuffleBlockTypeCount[i] >= 3)
						return true;
				}
			}
			
			return false;
				
		}
		//----------------------------------------------------------------------------------
		// 섞기 연산을 했을 시에 매치되는게 하나라도 존재 하는지 확인 
		public bool CheckEnableShuffleBlock() 
		{
			if(cellArray == null)	return false;

			// The local list shadows the field, hence the this. prefix. Candidates are used cells
			// with no front or skin that hold a matchable, non-special block, the same filter
			// ShuffleBlock(bool) uses.
			List<Cell> cellList = new List<Cell>();

			for(int cellIdx = 0; cellIdx < this.cellList.list.Count; ++cellIdx)
			{
				Cell cell = this.cellList.list[cellIdx];
				if(cell == null)			continue;
				if(cell.cellInfo.type == CellInfo.Type.NONE)	continue;
				if(cell.linkFront != null)	continue;
				if(cell.linkSkin != null)	continue;
				if(cell.linkBlock == null)	continue;				
				if(cell.linkBlock.blockInfo.IsMatchBlock() == false)	continue;
				if(cell.linkBlock.blockInfo.special != BlockInfo.Special.NONE)	continue;
				
				cellList.Add(cell);
			}
			
			return CheckEnableShuffleBlock(cellList);
		}
		//----------------------------------------------------------------------------------
		// 셀의 블럭 섞기 연출
		public void FakeShuffleBlock(List<Cell> shuffle_cell_list) 
		{		
			// Builds a random order by inserting each cell at a random index. The integer Range
			// excludes its upper bound, so after the first cell each insert lands before an
			// existing entry.
			if(cellArray == null)		return;

			List<Cell>	randomCellList = new List<Cell>();

			// 섞을 셀을 랜덤으로 뽑기
			for(int cellIdx = 0; cellIdx < shuffle_cell_list.Count; ++cellIdx)
			{
				Cell randomCell = shuffle_cell_list[cellIdx];			

				randomCellList.Insert(UnityEngine.Random.Range(0,randomCellList.Count), randomCell);
			}

			
			// 셀교체
			for(int cellIdx = 0; cellIdx < randomCellList.Count; ++cellIdx)
			{
				// Each cell, in random order, swaps blocks with the first different cell in the
				// original list: entry 0, or entry 1 when the cell is entry 0 itself. No match
				// check is made and the swap runs only once, so this is a visual pass only.
				Cell 		cell 			= randomCellList[cellIdx];	
				
				for(int otherCellIdx = 0; otherCellIdx < shuffle_cell_list.Count; ++otherCellIdx)
				{
					Cell 		otherCell 			= shuffle_cell_list[otherCellIdx];

					if(cell == otherCell) 	continue;

					//-------------------
					// 블럭 교체					
					BlockBase temp_block = cell.linkBlock;
					BlockBase other_temp_block = otherCell.linkBlock;
					otherCell.SetLinkBlock(null);
					cell.SetLinkBlock( other_temp_block );
					otherCell.SetLinkBlock( temp_block );
										
					// 블럭 섞기
					cell.linkBlock.Shuffle(cell.transform.position);
					otherCell.linkBlock.Shuffle(otherCell.transform.position);
					//-------------------

					break;
				}
			}

			// 사운드 재생 
			GameSoundManager.I.PlaySound( "FX", "gem-shuffle02" );
		}
		//----------------------------------------------------------------------------------
		// 셀의 블럭 섞기
		public void ShuffleBlock(List<Cell> shuffle_cell_list) 
		{		
			if(cellArray == null)		return;

			HintInfo hintInfo = new HintInfo();

			// Same swap scheme as FakeShuffleBlock, but pairs where either cell could match with
			// the other's block are skipped. Whole passes repeat until a move exists and no line
			// is formed yet.
			do
			{
				List<Cell>	randomCellList = new List<Cell>();
				
				// 섞을 셀을 랜덤으로 뽑기
				for(int cellIdx = 0; cellIdx < shuffle_cell_list.Count; ++cellIdx)
				{
					Cell randomCell = shuffle_cell_list[cellIdx];			
					
					randomCellList.Insert(UnityEngine.Random.Range(0,randomCellList.Count), randomCell);
				}


				// 셀교체
				for(int cellIdx = 0; cellIdx < randomCellList.Count; ++cellIdx)
				{
					Cell 		cell 			= randomCellList[cellIdx];	

                    for(int otherCellIdx = 0; otherCellIdx < shuffle_cell_list.Count; ++otherCellIdx)
					{
						Cell 		otherCell 			= shuffle_cell_list[otherCellIdx];

						// These match checks run before the identity check. The first other cell
						// passing all three tests is the one swapped.
						if(cell.CheckEnableMatch( otherCell, hintInfo ) == true )
						{
							continue;
						}
						if(otherCell.CheckEnableMatch( cell, hintInfo ) == true )
						{
							continue;
						}

						if(cell == otherCell) 	continue;

						//-------------------
						// 블럭 교체					
						BlockBase temp_block = cell.linkBlock;
						BlockBase other_temp_block = otherCell.linkBlock;
						otherCell.SetLinkBlock(null);
						cell.SetLinkBlock( other_temp_block );
						otherCell.SetLinkBlock( temp_block );
											
						// 블럭 섞기
						cell.linkBlock.Shuffle(cell.transform.position);
						otherCell.linkBlock.Shuffle(otherCell.transform.position);
						//-------------------

						break;
					}
				}
			} while(CheckEnableMatch() == false || CheckMatch() == MATCH_RESULT_IMMEDIATELY);			
			
			// 사운드 재생 
			GameSoundManager.I.PlaySound( "FX", "gem-shuffle02" );
		}
		//----------------------------------------------------------------------------------
		// 매치 가능한 블럭 섞기
		public void ShuffleBlock(bool fake_)
		{
			// Collects the shuffle candidates, then chooses between one unchecked visual pass
			// (fake_) and the checked repeating shuffle.
			if(cellArray == null)		return;

			//셀 정리 리스트 생성
			List<Cell> shuffle_cell_list = new List<Cell>();
			for(int idx = 0; idx < cellList.list.Count; ++idx)
			{
				Cell cell = cellList.list[idx];
				if(cell == null)		continue;			
				if(cell.cellInfo.type == CellInfo.Type.NONE)	continue;			
				if(cell.linkFront != null)	continue;
				if(cell.linkSkin != null)	continue;									
				if(cell.linkBlock == null)	continue;		
				if(cell.linkBlock.blockInfo.IsMatchBlock() == false)	continue;
				if(cell.linkBlock.blockInfo.special != BlockInfo.Special.NONE)	continue;
				
				shuffle_cell_list.Add(cell);
			}
			//---------------------------------	
			if(fake_ == true)
			{
				FakeShuffleBlock(shuffle_cell_list);				
			}
			else
			{
				ShuffleBlock(shuffle_cell_list);				
			}
		}
        #endregion
		//----------------------------------------------------------------------------------
		#region 함수
		// 스페셜 블럭 갯수 가져오기
		public int GetSpecialBlockCount()
		{
			// Counts blocks that IsSpecial reports on used cells. Cells without a block are
			// ignored.
			int specialCount = 0;
			
			// 정렬된 셀 정리
			for(int i=0; i<cellList.list.Count; ++i)
			{
				Cell cell = cellList.list[i];
				
				if(cell == null)				continue;
				if(cell.cellInfo.type == CellInfo.Type.NONE)	continue;
				if(cell.linkBlock == null)	continue;			
				if(cell.linkBlock.blockInfo.IsSpecial() == true) ++specialCount;
			}									
			
			return specialCount;
		}
		//----------------------------------------------------------------------------------
		// 블럭 생성이 필요한지 확인
		public bool IsCreateBlock()
		{
			// The static Cell flag turns block creation off for every cell at once.
			if(Cell.enableCreateBlock == false) 
				return false;
			
			// 정렬된 셀 정리
			for(int i=0; i<cellList.list.Count; ++i)
			{
				Cell cell = cellList.list[i];
				
				if(cell == null)				continue;
				if(cell.IsLock())				continue;
				if(cell.IsCreateLine() == false)		continue;
				
				// True as soon as any unlocked create-line cell is empty and IsDropLine holds.
				// Otherwise false.
				if(cell.linkBlock == null &&
				   cell.IsDropLine() == true)			return true;
			}									
			
			return false;
		}						
		//----------------------------------------------------------------------------------		
		// 모든 객체가 멈추었는지 확인
		public bool IsAllObjectStop()
		{
			// 정렬된 셀 정리
			for(int i = 0; i < cellList.list.Count; ++i)
			{
				// Every layer on every used cell must report stopped. The first moving piece
				// returns false.
				Cell cell = cellList.list[i];
				
				if(cell == null)	continue;
				if(cell.cellInfo.type == CellInfo.Type.NONE)	continue;
				if(cell.linkBlock != null && cell.linkBlock.IsStop() == false)		return false;								
				if(cell.linkDummy != null && cell.linkDummy.IsStop() == false)		return false;								
				if(cell.linkFront != null && cell.linkFront.IsStop() == false)		return false;			
				if(cell.linkHiding != null && cell.linkHiding.IsStop() == false)	return false;
				if(cell.linkBack != null && cell.linkBack.IsStop() == false)		return false;
				if(cell.linkSkin != null && cell.linkSkin.IsStop() == false)		return false;	
				if(cell.linkBoss != null && cell.linkBoss.IsStop() == false)		return false;
				if(cell.linkDevice != null && cell.linkDevice.IsStop() == false)		return false;
			}	

			return true;						
		}		
		//----------------------------------------------------------------------------------
		// 블럭 제외 리스트에 추가
		public void AddBlockNotUsed()
		{
			// Applied both to the stage-wide generator and to each CREATE cell's own generator, so
			// CreateBlock fills and per-spawner spawns both see the change.
			stageInfo.createMatchBlockInfo.AddBlockNotUsed();
			
			// 정렬된 셀 정리
			for(int i = 0; i < cellList.list.Count; ++i)
			{
				Cell cell = cellList.list[i];
				
				if(cell.cellInfo.type != CellInfo.Type.CREATE)	continue;
				
				cell.cellInfo.createMatchBlockInfo.AddBlockNotUsed();
			}			
		}
		//----------------------------------------------------------------------------------
		// 블럭 제외 리스트에 추가
		public void AddBlockNotUsedAll()
		{
			// Same fan-out as AddBlockNotUsed, using the All variant on every generator.
			stageInfo.createMatchBlockInfo.AddBlockNotUsedAll();
			
			// 정렬된 셀 정리
			for(int i = 0; i < cellList.list.Count; ++i)
			{
				Cell cell = cellList.list[i];
				
				if(cell.cellInfo.type != CellInfo.Type.CREATE)	continue;
				
				cell.cellInfo.createMatchBlockInfo.AddBlockNotUsedAll();
			}			
		}		
		//----------------------------------------------------------------------------------		
		#endregion
		//----------------------------------------------------------------------------------
		#region 스테이지 데이터 작업용
		// 저장된 스테이지 배치 정보 데이터 파싱
		private void ParsingStageDisposeInfos(string undo_data)
		{
			// The JSON array is laid out x-major: element x*yCellCount + y fills slot [x, y]. Each
			// parsed entry is cloned before it is stored.
			JsonData jsonData = JsonMapper.ToObject(undo_data);
			
			int idx = 0;
			for(int i = 0; i < StageInfo.xCellCount; ++i)
			{
				for(int j = 0; j < StageInfo.yCellCount; ++j)
				{
					stageDisposeInfos[i,j] = (StageDisposeInfo)JsonMapper.ToObject<StageDisposeInfo>(jsonData[idx].ToJson()).Clone();
					
					++idx;
				}
			}
		}
		//----------------------------------------------------------------------------------
		private Rect GetCellRect()
		{
			// -1 marks a bound not found. Unity's xMin and yMin setters keep xMax and yMax fixed,
			// and the max setters keep the mins, so the four scans can set bounds one at a time.
			// Each scan stops at the first used column or row from its side. Init turns these
			// bounds into empty-row and empty-column counts.
			Rect cellRect = new Rect(-1, -1, -1, -1);

			for(int xIdx = 0; xIdx < StageInfo.xCellCount; ++xIdx)
			{
				for(int yIdx = 0; yIdx < StageInfo.yCellCount; ++yIdx)
				{
					CellInfo cellInfo = stageDisposeInfos[xIdx, yIdx].cellInfo;

					if(cellInfo.type != CellInfo.Type.NONE)
					{
						cellRect.xMin = (float)xIdx;
						break;
					}
				}

				if(cellRect.xMin >= 0)
				{
					break;
				}
			}

			for(int xIdx = (StageInfo.xCellCount-1); xIdx >= 0; --xIdx)
			{
				for(int yIdx = 0; yIdx < StageInfo.yCellCount; ++yIdx)
				{
					CellInfo cellInfo = stageDisposeInfos[xIdx, yIdx].cellInfo;
					
					if(cellInfo.type != CellInfo.Type.NONE)
					{
						cellRect.xMax = (float)xIdx;
						break;
					}
				}

				if(cellRect.xMax >= 0)
				{
					break;
				}
			}


			for(int yIdx = 0; yIdx < StageInfo.yCellCount; ++yIdx)
			{
				for(int xIdx = 0; xIdx < StageInfo.xCellCount; ++xIdx)
				{
					CellInfo cellInfo = stageDisposeInfos[xIdx, yIdx].cellInfo;

					if(cellInfo.type != CellInfo.Type.NONE)
					{
						cellRect.yMin = (float)yIdx;
						break;
					}
				}

				if(cellRect.yMin >= 0)
				{
					break;
				}
			}

			for(int yIdx = (StageInfo.yCellCount-1); yIdx >= 0; --yIdx)
			{
				for(int xIdx = 0; xIdx < StageInfo.xCellCount; ++xIdx)
				{
					CellInfo cellInfo = stageDisposeInfos[xIdx, yIdx].cellInfo;
					
					if(cellInfo.type != CellInfo.Type.NONE)
					{
						cellRect.yMax = (float)yIdx;
						break;
					}
				}

				if(cellRect.yMax >= 0)
				{
					break;
				}
			}

			return cellRect;
		}

		public Cell GetCell(Vector3 pos_)
		{
			float cellGap = 84f;

			// Needs Init to have run. Half a gap is moved left and up from the centre of cell
			// [0,0] to reach the grid's top-left corner.
			Vector3 pos = cellArray[0, 0].transform.position;
			pos += new Vector3(cellGap/-2.0f, cellGap/ 2.0f);

			// Example: a point 100 units right of and 30 units below that corner gives x =
			// (int)(100/84) = 1 and y = (int)(30/84) = 0, so cellArray[1, 0]. Results outside the
			// grid return null.
			int x = (int)((pos_.x-pos.x)/cellGap);
			int y = (int)((pos.y-pos_.y)/cellGap);

			if(x >= 0 && x < StageInfo.xCellCount &&
			   y >= 0 && y < StageInfo.yCellCount)
			{
				return cellArray[x, y];
			}

			return null;
		}
        #endregion
		//----------------------------------------------------------------------------------
		#region 외부 참조 함수
        // 스테이지 정보 불러오기
        public void Open(int stage_index)
        {
            // Loads the text resource Stage{index}. It fills stageInfo and stageDisposeInfos,
            // which Init, CreateBlock and CreateBoss read, so Open has to run before them.
            TextAsset textAsset;
			string filePath = string.Format("Stage{0}", stage_index);
			textAsset = ResourceManager.LoadStageText(filePath);

            System.IO.StringReader sr = new System.IO.StringReader(textAsset.text);

            if (sr != null)
            {
				stageInfo.Init();

                // The first line is skipped. The second line is decrypted into the stage settings
                // and replaces stageInfo, and the third is decrypted into the layout grid, both
                // using the key constant from VALUE.
                sr.ReadLine();
				stageInfo = JsonMapper.ToObject<StageInfo> (Util.Decrypt (sr.ReadLine (), VALUE.SECRET_KEY));	
                
				ParsingStageDisposeInfos(Util.Decrypt (sr.ReadLine (), VALUE.SECRET_KEY));		
                sr.Close();
            }
        }
		#endregion
	}
}
