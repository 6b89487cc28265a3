/*
 * Drives two linked pointer visuals for battle input: the operating-system cursor, set through
 * Unity's Cursor.SetCursor from the Inspector-assigned textures below, and the 3D battle marker,
 * whose "MarkerBottom" and "MarkerTop" child tk2dSprites under
 * GameManager.GuiReference.BattleGui.Marker are switched by sprite name. ChangeCursor(cursor,
 * apVariation) sets both layers for a hovered action, with the action-point cost shown through the
 * MarkerTop sprite. ActivateCursor and DeactivateCursor pick a cursor from GameManager's state
 * flags and the BattleManager's current action. ResetToDefault hands the pointer back to the
 * system cursor. Because the marker sprites persist between calls, whichever call ran last decides
 * what the marker shows.
 */
using UnityEngine;
using Selnotor.Ghostcontrol;
using Garvetra.Helper;

namespace Selnotor.Ghostcontrol.Management {

	public class CursorManager : MonoBehaviour {

		// GUI

		public Texture2D Default;
		/// <summary>
		/// Stats and Wait, together with Default, are the only textures ChangeCursor puts on the OS
		/// cursor; all other cursor types keep Default there and show their difference on the
		/// marker.
		/// </summary>
		public Texture2D Stats;
		public Texture2D Wait;

		// GetTrap

		public Texture2D GetTrap;
		/// <summary>
		/// ActivateCursor shows GetTrapDisabled while the current battle action is PickupTrap.
		/// </summary>
		public Texture2D GetTrap1AP;
		public Texture2D GetTrap2AP;
		public Texture2D GetTrapDisabled;

		// PlaceTrap

		public Texture2D PlaceTrap;
		/// <summary>
		/// ActivateCursor shows PlaceTrapDisabled while the current battle action is PlaceTrap.
		/// </summary>
		public Texture2D PlaceTrap1AP;
		public Texture2D PlaceTrap2AP;
		public Texture2D PlaceTrapDisabled;

		// Weapon

		public Texture2D Weapon;
		public Texture2D Weapon1AP;
		public Texture2D Weapon2AP;

		// Move

		public Texture2D Move;
		/// <summary>
		/// ActivateCursor shows MoveDisabled while the current battle action is Move.
		/// </summary>
		public Texture2D Move1AP;
		public Texture2D Move2AP;
		public Texture2D MoveDisabled;

		// Light

		public Texture2D Light;
		/// <summary>
		/// ActivateCursor shows LightDisabled while the current battle action is UseLight.
		/// </summary>
		public Texture2D Light1AP;
		public Texture2D Light2AP;
		public Texture2D LightDisabled;

		// Door

		public Texture2D Door;
		/// <summary>
		/// ActivateCursor shows DoorDisabled while the current battle action is UseDoor.
		/// </summary>
		public Texture2D Door1AP;
		public Texture2D Door2AP;
		public Texture2D DoorDisabled;

		// Aim

		public Texture2D Aim;
		public Texture2D Aim1AP;
		public Texture2D Aim2AP;
		public Texture2D AimDisabled;

		public Texture2D Aim1APInventory;

		/// <summary>
		/// Same as passing APVariation.None. For GetTrap and PlaceTrap that leaves MarkerTop
		/// unchanged, while Move, Light and Door get their plain top sprite.
		/// </summary>
		public void ChangeCursor( CursorType cursor )
		{
			ChangeCursor( cursor, APVariation.None );
		}

		/// <summary>
		/// Chooses the OS cursor from game state rather than from a hovered target, so it can
		/// restore a fitting cursor after another call has changed it.
		/// </summary>
		public void ActivateCursor()
		{
			Texture2D customCursor;

			// Outside battle, none of the action mapping applies and the Default texture is used.
			if ( GameManager.ContainsState( GameManager.GameState.Battle ) )
			{
				// Waiting and NPCTurn take priority over the current battle action, so the action
				// is not read at all while either flag is set.
				if ( GameManager.ContainsState( GameManager.GameState.Waiting ) || GameManager.ContainsState( GameManager.GameState.NPCTurn ) )
				{
					customCursor = Wait;
				}
				else
				{
					// Every listed action except Select also resets MarkerBottom to the
					// "GUI-Marker-3D-gelb-unten" sprite. This undoes the red bottom sprite that
					// the Aim cases of ChangeCursor leave behind.
					switch ( GameManager.BattleManager.CurrentAction )
					{
						case BattleManager.BattleAction.Select:
							customCursor = Default;
							break;
						case BattleManager.BattleAction.PickupTrap:
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerBottom" ).GetComponent<tk2dSprite>().SetSprite( "GUI-Marker-3D-gelb-unten" );
							customCursor = GetTrapDisabled;
							break;
						case BattleManager.BattleAction.PlaceTrap:
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerBottom" ).GetComponent<tk2dSprite>().SetSprite( "GUI-Marker-3D-gelb-unten" );
							customCursor = PlaceTrapDisabled;
							break;
						case BattleManager.BattleAction.Move:
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerBottom" ).GetComponent<tk2dSprite>().SetSprite( "GUI-Marker-3D-gelb-unten" );
							customCursor = MoveDisabled;
							break;
						case BattleManager.BattleAction.Attack:
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerBottom" ).GetComponent<tk2dSprite>().SetSprite( "GUI-Marker-3D-gelb-unten" );
							customCursor = MoveDisabled;
							break;
						case BattleManager.BattleAction.UseLight:
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerBottom" ).GetComponent<tk2dSprite>().SetSprite( "GUI-Marker-3D-gelb-unten" );
							customCursor = LightDisabled;
							break;
						case BattleManager.BattleAction.UseDoor:
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerBottom" ).GetComponent<tk2dSprite>().SetSprite( "GUI-Marker-3D-gelb-unten" );
							customCursor = DoorDisabled;
							break;
						// Any action not listed above falls back to the Default texture and leaves
						// the marker untouched.
						default:
							customCursor = Default;
							break;
					}
				}
			}
			else
			{
				customCursor = Default;
			}

			// Vector2.zero puts the hotspot at the texture's top-left corner. CursorMode.Auto uses
			// a hardware cursor where the platform supports one.
			Cursor.SetCursor( customCursor, Vector2.zero, CursorMode.Auto );
		}

		/// <summary>
		/// Unlike ActivateCursor, this does not check the Battle flag, so Waiting or NPCTurn give
		/// the Wait texture in any state. It never touches the marker sprites.
		/// </summary>
		public void DeactivateCursor()
		{
			if ( GameManager.ContainsState( GameManager.GameState.Waiting ) || GameManager.ContainsState( GameManager.GameState.NPCTurn ) )
			{
				Cursor.SetCursor( Wait, Vector2.zero, CursorMode.Auto );
			}
			else
			{
				Cursor.SetCursor( Default, Vector2.zero, CursorMode.Auto );
			}
		}

		/// <summary>
		/// Sets the marker sprites first and the OS cursor last. An APVariation that a case does
		/// not handle throws ArgumentOutOfRangeException after MarkerBottom may already have been
		/// changed but before Cursor.SetCursor runs, so the OS cursor keeps its previous texture.
		/// </summary>
		public void ChangeCursor(CursorType cursor, APVariation apVariation)
		{
			Texture2D customCursor;

			switch(cursor)
			{
				// Default, Stats and Wait reset both marker halves to their "gelb" sprites and
				// differ only in the OS texture they pick.
				case CursorType.Default:
					GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerBottom" ).GetComponent<tk2dSprite>().SetSprite( "GUI-Marker-3D-gelb-unten" );
					customCursor = Default;
					GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "GUI-Marker-3D-gelb-oben" );
				break;

				case CursorType.Stats:
					GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerBottom" ).GetComponent<tk2dSprite>().SetSprite( "GUI-Marker-3D-gelb-unten" );
					customCursor = Stats;
					GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "GUI-Marker-3D-gelb-oben" );
				break;

				case CursorType.Wait:
					GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerBottom" ).GetComponent<tk2dSprite>().SetSprite( "GUI-Marker-3D-gelb-unten" );
					customCursor = Wait;
					GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "GUI-Marker-3D-gelb-oben" );
				break;

				// None leaves MarkerTop showing whatever the previous call set; One, Two and
				// Deactivated each pick a PickupTrap top sprite matching the cost.
				case CursorType.GetTrap:
					GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerBottom" ).GetComponent<tk2dSprite>().SetSprite( "GUI-Marker-3D-gelb-unten" );
					switch(apVariation)
					{
						case APVariation.None:
							customCursor = Default;
							break;
						case APVariation.One:
							customCursor = Default;
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-PickupTrap-Front-1AP" );
						break;

						case APVariation.Two:
							customCursor = Default;
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-PickupTrap-Front-2AP" );
						break;

						case APVariation.Deactivated:
							customCursor = Default;
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-PickupTrap-Front-Inactive" );
						break;
						// Reached only by an APVariation value outside the four named ones.
						default:
							throw new System.ArgumentOutOfRangeException("apVariation");
					}
				break;

				// Follows the same pattern as GetTrap, with PlaceTrap top sprites; None again
				// leaves MarkerTop as it was.
				case CursorType.PlaceTrap:
					GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerBottom" ).GetComponent<tk2dSprite>().SetSprite( "GUI-Marker-3D-gelb-unten" );
					switch(apVariation)
					{
						case APVariation.None:
							customCursor = Default;
							break;

						case APVariation.One:
							customCursor = Default;
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-PlaceTrap-Front-1AP" );
						break;

						case APVariation.Two:
							customCursor = Default;
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-PlaceTrap-Front-2AP" );
						break;

						case APVariation.Deactivated:
							customCursor = Default;
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-PlaceTrap-Front-inactive" );
						break;
						default:
							throw new System.ArgumentOutOfRangeException("apVariation");
					}
				break;

				// Weapon changes neither marker half. It has no Deactivated case, so Deactivated
				// falls to default and throws.
				case CursorType.Weapon:
					switch(apVariation)
					{
						case APVariation.None:
							customCursor = Default;
							break;

						case APVariation.One:
							customCursor = Default;
						break;

						case APVariation.Two:
							customCursor = Default;
						break;
						default:
							throw new System.ArgumentOutOfRangeException("apVariation");
					}
				break;

				// Unlike the trap cases, None here also sets a top sprite, the walk sprite without
				// an AP suffix.
				case CursorType.Move:
					GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerBottom" ).GetComponent<tk2dSprite>().SetSprite( "GUI-Marker-3D-gelb-unten" );
					switch(apVariation)
					{
						case APVariation.None:
							customCursor = Default;
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-Walk-Front" );
							break;

						case APVariation.One:
							customCursor = Default;
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-Walk-Front-1AP" );
							break;

						case APVariation.Two:
							customCursor = Default;
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-Walk-Front-2AP" );
							break;

						case APVariation.Deactivated:
							customCursor = Default;
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-Walk-Front-Inactive" );
							break;
						default:
							throw new System.ArgumentOutOfRangeException("apVariation");
					}
				break;

				// Two has no sprite call, so MarkerTop keeps its previous sprite for that
				// variation.
				case CursorType.Light:
					GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerBottom" ).GetComponent<tk2dSprite>().SetSprite( "GUI-Marker-3D-gelb-unten" );
					switch(apVariation)
					{
						case APVariation.None:
							customCursor = Default;
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-Light-Front" );
							break;

						case APVariation.One:
							customCursor = Default;
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-Light-Front-1AP" );
							break;

						case APVariation.Two:
							customCursor = Default;
							break;

						case APVariation.Deactivated:
							customCursor = Default;
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-Light-Front-Inactive" );
							break;
						default:
							throw new System.ArgumentOutOfRangeException("apVariation");
					}
				break;

				// Matches the Light case: None, One and Deactivated set Door sprites, and Two
				// leaves MarkerTop unchanged.
				case CursorType.Door:
					GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerBottom" ).GetComponent<tk2dSprite>().SetSprite( "GUI-Marker-3D-gelb-unten" );
					switch(apVariation)
					{
						case APVariation.None:
							customCursor = Default;
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-Door-Front" );
							break;

						case APVariation.One:
							customCursor = Default;
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-Door-Front-1AP" );
							break;

						case APVariation.Two:
							customCursor = Default;
							break;

						case APVariation.Deactivated:
							customCursor = Default;
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-Door-Front-Inactive" );
							break;
						default:
							throw new System.ArgumentOutOfRangeException("apVariation");
					}
				break;

				// Aim swaps MarkerBottom to the red back sprite. That sprite stays until a
				// Default, Stats, Wait or non-Aim action case, or ActivateCursor for a non-Select
				// action, sets the "gelb" bottom again. None, One and Two all show the same 1AP
				// top sprite.
				case CursorType.Aim:
					GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerBottom" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-Rot-Back" );
					switch(apVariation)
					{
						case APVariation.None:
							customCursor = Default;
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-Aim-Front-1AP" );
							break;

						case APVariation.One:
							customCursor = Default;
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-Aim-Front-1AP" );
							break;

						case APVariation.Two:
							customCursor = Default;
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-Aim-Front-1AP" );
							break;

						case APVariation.Deactivated:
							customCursor = Default;
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-Aim-Front-inactive" );
							break;
						default:
							throw new System.ArgumentOutOfRangeException("apVariation");
					}
				break;

				// Shares Aim's red bottom and its inactive top sprite, but None, One and Two use
				// the "Aim-Front-gelb-1AP" top sprite instead.
				case CursorType.AimInventory:
					GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerBottom" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-Rot-Back" );
					switch(apVariation)
					{
						case APVariation.None:
							customCursor = Default;
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-Aim-Front-gelb-1AP" );
							break;

						case APVariation.One:
							customCursor = Default;
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-Aim-Front-gelb-1AP" );
							break;

						case APVariation.Two:
							customCursor = Default;
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-Aim-Front-gelb-1AP" );
							break;

						case APVariation.Deactivated:
							customCursor = Default;
							GameManager.GuiReference.BattleGui.Marker.GetChildByName( "MarkerTop" ).GetComponent<tk2dSprite>().SetSprite( "Marker3D-W8A-Aim-Front-inactive" );
							break;
						default:
							throw new System.ArgumentOutOfRangeException("apVariation");
					}
				break;

				// A CursorType value not listed here throws before either marker half is changed.
				default:
					throw new System.ArgumentOutOfRangeException("cursor");
			}

			Cursor.SetCursor( customCursor, Vector2.zero, CursorMode.Auto );
		}

		/// <summary>
		/// Passing null as the texture reverts to the platform's own cursor, unlike
		/// DeactivateCursor, which applies the Default texture field.
		/// </summary>
		public void ResetToDefault()
		{
			Cursor.SetCursor( null,Vector2.zero,CursorMode.Auto);
		}
	}
}
