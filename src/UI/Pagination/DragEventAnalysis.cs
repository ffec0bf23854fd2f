/*
 * Classifies a pointer drag by the larger component of its latest delta: Horizontal if |x| exceeds
 * |y|, Vertical if the reverse, and None on a tie, including zero movement.
 */
namespace UI.Pagination
{
	using System;
	using UnityEngine.EventSystems;

	public class DragEventAnalysis
	{
		public enum eDragPlane
		{
			Horizontal,
			Vertical,
			None
		}

		private PointerEventData data;

		public DragEventAnalysis(PointerEventData data)
		{
			this.data = data;
		}

		public eDragPlane DragPlane
		{
			get
			{
				if (Math.Abs(this.data.delta.x) > Math.Abs(this.data.delta.y))
				{
					return eDragPlane.Horizontal;
				}
				else if (Math.Abs(this.data.delta.y) > Math.Abs(this.data.delta.x))
				{
					return eDragPlane.Vertical;
				}

				return eDragPlane.None;
			}
		}
	}
}
