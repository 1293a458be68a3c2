/*
 * Keeps IBinaryHeapItem objects as a min-heap on GetValue(), stored in one UnityScript Array but
 * addressed by 1-based positions, so the parent of position p is p / 2 and its children are 2p and
 * 2p + 1. InsertItem and UpdateItem move an item up past larger parents. RemoveFirstItem takes the
 * root, puts the last item in its place and moves that item down. GetItemAtPosition,
 * InsertItemAtPosition and SwapItems turn those positions into array indexes for all three.
 */
#region

using System;
using UnityScript.Lang;
using RuntimeServices = Boo.Lang.Runtime.RuntimeServices;
#endregion

[Serializable]
public class BinaryHeap
{
	public BinaryHeap ()
	{
		this.heapArray = new UnityScript.Lang.Array ();
	}
	
	
	/// <summary>
	/// The new item starts at the last position; with integer division, positions 2 and 3 both have
	/// parent 1. An equal value stops the climb, so the item already above stays there.
	/// </summary>
	public virtual void  InsertItem (IBinaryHeapItem item) {
		this.heapArray.Add(item);
		int itemPos = heapArray.length;
		int parentPos = 0;
		IBinaryHeapItem parent = null;
		bool done = false;
		while (!done && itemPos > 1) {
			parentPos = itemPos / 2;
			parent = GetItemAtPosition(parentPos);
			if (parent.GetValue() > item.GetValue()) {
				SwapItems(parentPos, parent, itemPos, item);
				itemPos = parentPos;
			} else {
				done = true;
			}
		}
	}
	
	
	/// <summary>
	/// An item already in the heap whose value has dropped moves up from its place, as a new item
	/// does in InsertItem.
	/// </summary>
	public virtual void  UpdateItem (IBinaryHeapItem item) {
		int itemPos = heapArray.IndexOf(item) + 1;
		int parentPos = 0;
		while (itemPos > 1 && GetItemAtPosition(itemPos / 2).GetValue() > item.GetValue()) {
			parentPos = itemPos / 2;
			SwapItems(parentPos, GetItemAtPosition(parentPos), itemPos, item);
			itemPos = parentPos;
		}
	}
	
	
	public virtual void  Clear () 
	{
		heapArray.Clear ();
	}
	
	
	public virtual bool IsEmpty () 
	{
		return heapArray.length == 0;
	}
	
	
	/// <summary>
	/// Returns the smallest value, or null when empty. Example: values 1, 3, 2, 5 at positions 1 to
	/// 4. 1 is returned and 5 moves to position 1. Both children, 3 and 2, are lower, so the
	/// smaller one, 2, swaps with it. Position 3 has no children, so the heap ends as 2, 3, 5.
	/// </summary>
	public virtual IBinaryHeapItem RemoveFirstItem () 
	{
		IBinaryHeapItem result = null;
		if (IsEmpty()) {
			result = null;
		} else if (heapArray.length == 1) {
			result = ((IBinaryHeapItem) RuntimeServices.Coerce(this.heapArray.Pop(), typeof(IBinaryHeapItem)));
		} else {
			result = GetItemAtPosition(1);
			IBinaryHeapItem last = ((IBinaryHeapItem) RuntimeServices.Coerce(this.heapArray.Pop(), typeof(IBinaryHeapItem)));
			InsertItemAtPosition(1, last);
			
			int currentPos = 1;
			bool done = false;
			IBinaryHeapItem swap = null;
			IBinaryHeapItem left = null;
			IBinaryHeapItem right = null;
			int swapPos = 0;
			
			while (!done) {
				swap = null;
				left = null;
				right = null;
				int leftPos = currentPos * 2;
				int rightPos = leftPos + 1;
				if (leftPos <= heapArray.length) {
					left = GetItemAtPosition(leftPos);
				}
				if (rightPos <= heapArray.length) {
					right = GetItemAtPosition(rightPos);
				}
				if (!RuntimeServices.EqualityOperator(left, null) && left.GetValue() < last.GetValue()) {
					swap = left;
					swapPos = leftPos;
				}
				if (!RuntimeServices.EqualityOperator(right, null) && right.GetValue() < last.GetValue()) {
					if (RuntimeServices.EqualityOperator(swap, null) || right.GetValue() < swap.GetValue()) {
						swap = right;
						swapPos = rightPos;
					}
				}
				if (!RuntimeServices.EqualityOperator(swap, null)) {
					// swap holds the lower of the children that beat last, so the parent ends up
					// the smallest of the three.
					SwapItems(currentPos, last, swapPos, swap);
					currentPos = swapPos;
				} else {
					done = true;
				}
			}
		}
		return result;
	}
	
	private IBinaryHeapItem GetItemAtPosition(int position) {
		return ((IBinaryHeapItem) RuntimeServices.Coerce(this.heapArray[position - 1], typeof(IBinaryHeapItem)));
	}
	
	private void  InsertItemAtPosition (int position, IBinaryHeapItem item) {
		this.heapArray[position - 1] = item;
	}
	
	private void  SwapItems (int position1, IBinaryHeapItem item1, int position2, IBinaryHeapItem item2) {
		InsertItemAtPosition(position1, item2);
		InsertItemAtPosition(position2, item1);
	}
	
	private UnityScript.Lang.Array heapArray;
}
