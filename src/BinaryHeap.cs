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
	/// A 1-based min-heap: the item at position p has its parent at p/2, so the smallest value sits
	/// at position 1.
	/// </summary>
	public virtual void  InsertItem (IBinaryHeapItem item) {
		BinaryHeap t = this;
		this.heapArray.Add(item);
		// The new item starts at the last position and moves up while its parent has a larger
		// value.
		int itemPos = heapArray.length;
		int parentPos = 0;
		IBinaryHeapItem parent = ((IBinaryHeapItem) null);
		bool done = (bool) false;
		while (!done && itemPos > 1) {
			// Integer division: positions 6 and 7 both map to parent 3.
			parentPos = (int) (itemPos / 2);
			parent = t.GetItemAtPosition(parentPos);
			if (parent.GetValue() > item.GetValue()) {
				t.SwapItems(parentPos, parent, itemPos, item);
				itemPos = (int) parentPos;
			} else {
				done = (bool) true;
			}
		}
	}
	
	
	/// <summary>
	/// An item already in the heap whose value has dropped moves up from its place, as a new item
	/// does in InsertItem.
	/// </summary>
	public virtual void  UpdateItem (IBinaryHeapItem item) {
		BinaryHeap t = this;
		int itemPos = heapArray.IndexOf(item) + 1;
		int parentPos = 0;
		while (itemPos > 1 && t.GetItemAtPosition((int) (itemPos / 2)).GetValue() > item.GetValue()) {
			parentPos = (int) (itemPos / 2);
			t.SwapItems(parentPos, t.GetItemAtPosition(parentPos), itemPos, item);
			itemPos = (int) parentPos;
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
	/// Returns null on an empty heap; otherwise removes and returns the smallest value.
	/// </summary>
	public virtual IBinaryHeapItem RemoveFirstItem () 
	{
		BinaryHeap t = this;
		IBinaryHeapItem result = null;
		if (IsEmpty()) {
			result = (IBinaryHeapItem) null;
		} else if (heapArray.length == 1) {
			result = ((IBinaryHeapItem) RuntimeServices.Coerce(this.heapArray.Pop(), typeof(IBinaryHeapItem)));
		} else {
			result = t.GetItemAtPosition(1);
			// The last item is moved to the root and sifted down, which keeps the array compact.
			IBinaryHeapItem last = ((IBinaryHeapItem) RuntimeServices.Coerce(this.heapArray.Pop(), typeof(IBinaryHeapItem)));
			t.InsertItemAtPosition(1, last);
			
			int currentPos = 1;
			bool done = false;
			IBinaryHeapItem swap = null;
			IBinaryHeapItem left = null;
			IBinaryHeapItem right = null;
			int swapPos = 0;
			
			while (!done) {
				swap = ((IBinaryHeapItem) null);
				left = ((IBinaryHeapItem) null);
				right = ((IBinaryHeapItem) null);
				int leftPos = (int) (currentPos * 2);
				int rightPos = (int) (leftPos + 1);
				if (leftPos <= heapArray.length) {
					left = t.GetItemAtPosition(leftPos);
				}
				if (rightPos <= heapArray.length) {
					right = t.GetItemAtPosition(rightPos);
				}
				// Only children smaller than the moving item count; the smaller of the two is
				// chosen so the heap order holds on both sides.
				if (!RuntimeServices.EqualityOperator(left, null) && left.GetValue() < last.GetValue()) {
					swap = left;
					swapPos = (int) leftPos;
				}
				if (!RuntimeServices.EqualityOperator(right, null) && right.GetValue() < last.GetValue()) {
					// On equal child values the left child is kept.
					if (RuntimeServices.EqualityOperator(swap, null) || right.GetValue() < swap.GetValue()) {
						swap = right;
						swapPos = (int) rightPos;
					}
				}
				if (!RuntimeServices.EqualityOperator(swap, null)) {
					t.SwapItems(currentPos, last, swapPos, swap);
					currentPos = (int) swapPos;
				} else {
					done = (bool) true;
				}
			}
		}
		return result;
	}
	
	/// <summary>
	/// Positions are 1-based; the backing array is 0-based.
	/// </summary>
	private IBinaryHeapItem GetItemAtPosition(int position) {
		return ((IBinaryHeapItem) RuntimeServices.Coerce(this.heapArray[position - 1], typeof(IBinaryHeapItem)));
	}
	
	private void  InsertItemAtPosition (int position, IBinaryHeapItem item) {
		this.heapArray[position - 1] = (object) item;
	}
	
	private void  SwapItems (int position1, IBinaryHeapItem item1, int position2, IBinaryHeapItem item2) {
		BinaryHeap t = this;
		t.InsertItemAtPosition(position1, item2);
		t.InsertItemAtPosition(position2, item1);
	}
	
	private UnityScript.Lang.Array heapArray;
}
