/*
 * Exposes a list row's drag-scroll view, its game object and a settable click callback.
 */
namespace EveryPang.OutGame
{
	using UnityEngine;
	using System;

	public interface IListItem
	{
		UIDragScrollView DragScrollView { get; }
		GameObject CachedGameObject { get; }
		Action<IListItem> clickDel { get; set; }
	}
}
