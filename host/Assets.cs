// The project's assets as blank placeholders: silent audio clips, the prefabs the scene's fields point at, and
// the Resources the code loads by path (Audio/<clip>, Rooms/<key>).
using System;
using System.Collections.Generic;
using System.Reflection;
using Garvetra.Core;
using Selnotor.Ghostcontrol.Entities;
using Selnotor.Ghostcontrol.GameMechanics;
using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Management;
using UnityEngine;
using Hunter = Selnotor.Ghostcontrol.GameMechanics.Hunter;

namespace Ghostcontrol.Host
{
	public static class Assets
	{
		const string AudioPath = "Audio/";

		public static AudioClip Clip(string name)
		{
			return new AudioClip(name, 2f);
		}

		// The SoundManager prefab: its clips, and for each name list of sounds loaded on demand a few names under Audio/.
		public static GameObject SoundManager()
		{
			GameObject prefab = Scene.Prefab("SoundManager");
			SoundManager sounds = prefab.AddComponent<SoundManager>();
			sounds.AudioResourcePath = AudioPath;
			Inspector.Fill(sounds, prefab);
			int shoutouts = 1 + Math.Max(MaxSoundID("ENG"), Math.Max(MaxSoundID("DEU"), MaxSoundID("FRA")));
			foreach (FieldInfo field in typeof(SoundManager).GetFields())
			{
				int count = field.Name.StartsWith("ShoutOuts") ? shoutouts : field.Name == "Monk" ? 14 : 4;
				if (field.FieldType == typeof(string[]))
				{
					string[] names = new string[count];
					for (int i = 0; i < count; i++)
						EngineLoop.RegisterResource(AudioPath + (names[i] = field.Name + (i + 1)), Clip(names[i]));
					field.SetValue(sounds, names);
				}
				else if (field.FieldType == typeof(AudioClip[]))
				{
					AudioClip[] clips = new AudioClip[count];
					for (int i = 0; i < count; i++)
						clips[i] = Clip(field.Name + (i + 1));
					field.SetValue(sounds, clips);
				}
			}
			return prefab;
		}

		static int MaxSoundID(string language)
		{
			object max = GameManager.GameDb.QueryGeneric("SELECT MAX(SoundID) AS Max FROM Shoutouts" + language).rows[0]["Max"];
			return max == null ? 0 : (int)max;
		}

		// Placeholder prefabs for the PrefabManager: sprites (animated where the code plays them) that can be shown and
		// hidden, and the slots of the team management with their hire/fire button.
		public static void FillPrefabs(PrefabManager prefabs)
		{
			prefabs.TeamManagementActiveTeamSlot = TeamSlot("TeamManagementActiveTeamSlot");
			prefabs.TeamManagementMarketSlot = TeamSlot("TeamManagementMarketSlot");
			foreach (FieldInfo field in typeof(PrefabManager).GetFields())
			{
				if (field.GetValue(prefabs) == null)
					field.SetValue(prefabs, Scene.Prefab(field.Name, typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(MeshRenderer)));
			}
			// a trap that catches a ghost plays its catch on its first child
			Scene.Child(prefabs.GenericTrap, "Catch", typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(MeshRenderer));
		}

		static GameObject TeamSlot(string name)
		{
			GameObject slot = Slot(name);
			ManagementSlot management = Inspector.Add<ManagementSlot>(slot);
			management.Button.AddComponent<ActionButton1Click>().Slot = slot.GetComponent<ItemSlotReference>();
			return slot;
		}

		// The prefabs the interface instantiates: hunters, inventory slots and windows, store rows, scrolling texts,
		// ghosts and animals.
		public static void FillPrefabs(GuiReferenceCollector gui)
		{
			gui.HunterPrefab = Scene.Prefab("Hunter", typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(MeshRenderer), typeof(Hunter));
			Hunter hunter = gui.HunterPrefab.GetComponent<Hunter>();
			Inspector.Add<UISprite>(hunter.AP1);
			Inspector.Add<UISprite>(hunter.AP2);
			Scene.Child(gui.HunterPrefab, "Effects");
			gui.HudTextPrefab = Scene.Prefab("HUDText", typeof(HUDText));
			gui.SlotPrefab = Slot("Slot");
			gui.PersonnelSlotPrefab = Slot("PersonnelSlot");
			Inspector.Add<OpenHunterBySlot>(gui.PersonnelSlotPrefab.transform.Find("Icon").gameObject);
			gui.HunterInventories.HunterInventorySlotPrefab = Slot("HunterInventorySlot");
			gui.HunterInventories.HunterInventoryPrefab = Scene.Prefab("HunterInventory", typeof(HunterInventoryGUIReference), typeof(BringWindowToFront));
			Scene.Child(gui.HunterInventories.HunterInventoryPrefab, "Close", typeof(CloseHunterInventory));

			GameObject storeSlot = Scene.Prefab("EquipStoreSlot", typeof(EquipStoreSlotReference), typeof(TooltipReference));
			EquipStoreSlotReference store = storeSlot.GetComponent<EquipStoreSlotReference>();
			Inspector.Add<TooltipReference>(store.Icon.gameObject);
			Inspector.Add<BoxCollider>(store.Icon.gameObject);
			Inspector.Add<DragDropItem>(store.Icon.gameObject).IsShopItem = true;
			// an item dropped on a row of the store is sold
			Inspector.Add<DragDropContainer>(store.Icon.gameObject).useParent = true;
			ItemSlotReference row = storeSlot.AddComponent<ItemSlotReference>();
			row.Icon = store.Icon;
			row.Background = store.Background;
			row.TooltipReference = storeSlot.GetComponent<TooltipReference>();
			gui.Stores.EquipmentStore.EquipStoreSlotPrefab = storeSlot;
			gui.Stores.CarStore.ShopPrefab = Scene.Prefab("CarShopItem", typeof(CarShopItem));
			Inspector.Add<CarShopAction>(gui.Stores.CarStore.ShopPrefab.GetComponent<CarShopItem>().Button);

			foreach (FieldInfo field in typeof(Ghosts).GetFields())
				field.SetValue(gui.GhostPrefabs, Scene.Prefab(field.Name, typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(MeshRenderer), typeof(GhostProfile)));
			foreach (FieldInfo field in typeof(Animals).GetFields())
			{
				GameObject animal = Scene.Prefab(field.Name, typeof(tk2dSprite), typeof(tk2dSpriteAnimator), typeof(MeshRenderer), typeof(AnimalProfile));
				animal.GetComponent<AnimalProfile>().animalType = (AnimalType)Enum.Parse(typeof(AnimalType), field.Name);
				field.SetValue(gui.AnimalsPrefabs, animal);
			}
		}

		// An inventory slot: its background, and the icon of its item that the player points at, drags and right-clicks;
		// both take a dragged item for the slot.
		static GameObject Slot(string name)
		{
			GameObject slot = Scene.Prefab(name);
			GameObject background = Scene.Child(slot, "Background", typeof(UISprite), typeof(BoxCollider), typeof(ItemSlotAutoActive), typeof(DragDropContainer));
			GameObject icon = Scene.Child(slot, "Icon", typeof(UISprite), typeof(BoxCollider), typeof(ItemSlotAutoActive), typeof(TooltipReference), typeof(DragDropItem), typeof(DragDropContainer));
			background.GetComponent<DragDropContainer>().useParent = icon.GetComponent<DragDropContainer>().useParent = true;
			ItemSlotReference reference = slot.AddComponent<ItemSlotReference>();
			reference.Background = background.GetComponent<UISprite>();
			reference.Icon = icon.GetComponent<UISprite>();
			reference.TooltipReference = icon.GetComponent<TooltipReference>();
			return slot;
		}

		// The room prefabs under Rooms/<Type><Style><Size><RoomID>, as Level.LoadRoom loads them.
		public static void Register()
		{
			RoomPool pool = new RoomPool();
			pool.Load();
			List<int> headquarters = GameManager.GameDb.QueryGeneric("SELECT MIN(RoomID) AS RoomID FROM LevelContents JOIN Levels USING (LevelID) WHERE LevelSetting = 'HQ' GROUP BY LevelID")
				.rows.ConvertAll(row => (int)row["RoomID"]);
			foreach (Room room in pool.rooms)
			{
				GameObject prefab = RoomPrefab(room);
				if (headquarters.Contains(room.ID))
					Headquarter(prefab);
				EngineLoop.RegisterResource("Rooms/" + room.GetRoomName(), prefab);
			}
		}

		// The furniture of a headquarter, in the first room of its level: the storage the upgrades show, the tutorial's
		// arrows, the desk (team), the car (equipment), the safe (savegames), the ecto tank and the gate the player clicks.
		static void Headquarter(GameObject room)
		{
			GameObject hq = Scene.Child(room, "HQ", typeof(tk2dUIItem));
			hq.tag = "HQ";
			HeadquarterReference reference = Inspector.Add<HeadquarterReference>(hq);
			// the tutorial's arrows start hidden; the one shown steps the tutorial on when its tip is closed
			foreach (GameObject arrow in new[] { reference.ArrowCar, reference.ArrowDesk, reference.ArrowGate, reference.ArrowSafe, reference.ArrowEctoTank })
			{
				Inspector.Add(arrow, typeof(tk2dSprite));
				Inspector.Add(arrow, typeof(tk2dUIItem));
				Inspector.Add(arrow, typeof(HQTutorial));
				arrow.SetActive(false);
			}
			reference.StorageSets = new GameObject[5];
			reference.GhostStorageSets = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				reference.StorageSets[i] = Scene.Child(hq, "StorageSet" + i, typeof(tk2dSprite));
				reference.GhostStorageSets[i] = Scene.Child(hq, "GhostStorageSet" + i, typeof(tk2dSprite));
			}
			string[] names = { "Desk", "Car", "Safe", "EctoTank", "Gate" };
			Type[] openers = { typeof(OpenHQTeam), typeof(OpenHQEquipment), typeof(OpenSavegameDlg), typeof(OpenEctotank), typeof(HQGate) };
			for (int i = 0; i < names.Length; i++)
				Scene.Child(hq, names[i], typeof(tk2dSprite), typeof(BoxCollider), typeof(tk2dUIItem), openers[i]);
			hq.transform.Find("Safe").GetComponent<OpenSavegameDlg>().SaveMode = true;
		}

		// A room: the fields Floor/A1... (rows A, B... southwards, columns 1, 2... eastwards, A1 at the room's origin) on the
		// isometric grid of LevelPathfinding, the walls on the room's edges (a door's wall where the pattern has a door) and
		// the doors and windows of the pattern.
		static GameObject RoomPrefab(Room room)
		{
			GameObject prefab = Scene.Prefab(room.GetRoomName());
			prefab.AddComponent<RoomEntity>().Data = room;
			GameObject floor = Scene.Child(prefab, "Floor");
			int floorLayer = LayerMask.NameToLayer("Floor");
			for (int r = 0; r < room.Dimensions.Y; r++)
			{
				for (int c = 0; c < room.Dimensions.X; c++)
				{
					GameObject field = Scene.Child(floor, (char)('A' + r) + (c + 1).ToString(), typeof(tk2dSprite), typeof(BoxCollider));
					field.layer = floorLayer;
					field.transform.localPosition = new Vector3(LevelPathfinding.GridSize * (c - r), -12 * (c + r), 0);
					field.GetComponent<BoxCollider>().size = new Vector3(LevelPathfinding.GridSize, 12, 1);
					Room.EntityType type = room.Pattern[c, r];
					char opening = "XFNESWNESW"[(int)type];
					foreach (char side in "NESW")
					{
						bool edge = side == 'N' ? r == 0 : side == 'S' ? r == room.Dimensions.Y - 1 : side == 'W' ? c == 0 : c == room.Dimensions.X - 1;
						bool door = type >= Room.EntityType.DoorNorth && type <= Room.EntityType.DoorWest && opening == side;
						if (!edge && !door)
							continue;
						GameObject wall = Scene.Child(field, (door ? "DoorWall" : "Wall") + side, typeof(tk2dSprite), typeof(MeshRenderer));
						if (door)
						{
							Door d = field.AddComponent<Door>();
							d.Direction = Sides[side];
							d.DoorSprite = wall.GetComponent<tk2dSprite>();
						}
					}
					if (type >= Room.EntityType.WindowNorth)
						field.AddComponent<Selnotor.Ghostcontrol.Entities.Window>().Direction = Sides[opening];
				}
			}
			// a piece of furniture in the middle of the north wall, not in the way: its worth makes a mission's pay and damage
			if (room.Pattern[room.Dimensions.X / 2, 0] == Room.EntityType.Floor)
			{
				GameObject place = floor.transform.Find("A" + (room.Dimensions.X / 2 + 1)).gameObject;
				GameObject furniture = Scene.Child(prefab, "Furniture", typeof(tk2dSprite), typeof(Decoration), typeof(DecorationValue));
				furniture.transform.localPosition = place.transform.localPosition;
				furniture.GetComponent<Decoration>().BlockedFields = new GameObject[0];
				DecorationValue value = furniture.GetComponent<DecorationValue>();
				value.Fields = new[] { place };
				value.ValueVeryEarly = 1000;
				value.Lifepoints = 20;
				value.DecoType = DecorationValue.DecorationType.Wood;
			}
			return prefab;
		}

		static readonly Dictionary<char, Direction> Sides = new Dictionary<char, Direction> { { 'N', Direction.Top }, { 'E', Direction.Right }, { 'S', Direction.Bottom }, { 'W', Direction.Left } };
	}
}
