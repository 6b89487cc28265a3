/*
 * Groups the references of the newspaper view: its root object, the heading and content labels,
 * and the draggable panel, with no behavior.
 */
using System;

using UnityEngine;
using Garvetra.Core;
using Garvetra.Helper;

using Selnotor.Ghostcontrol.Interface;
using Selnotor.Ghostcontrol.Inventory;
using Selnotor.Ghostcontrol.GameMechanics;

namespace Selnotor.Ghostcontrol.Management
{
	[Serializable]
	public class NewspaperContent
	{
		public GameObject Main;
		public UILabel Heading;
		public UILabel Content;
		public UIDraggablePanel DragPanel;
	}
}
