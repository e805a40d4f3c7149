/*
 * Fixed-capacity binary heap over items that store their own array index through IHeapItem, so any
 * item's slot is known without searching. The item that compares greatest under CompareTo stays at
 * index 0. Add sifts new items up, and RemoveFirst moves the last item to the root and sifts it
 * down. Swap keeps each item's HeapIndex in step with its slot.
 */
using System;

public partial class Heap<T> where T : IHeapItem<T> {

    T[] items;
    int currentItemCount;

    public Heap(int maxHeapSize) {
        items = new T[maxHeapSize];
    }

    public void Add(T item) {
        item.HeapIndex = currentItemCount;
        items[currentItemCount] = item;
        // The item is placed at the end before sifting up, and the count rises only afterwards.
        SortUp(item);
        currentItemCount++;
    }

    public T RemoveFirst() {
        T firstItem = items[0];
        // On an empty heap the count drops to -1 and items[-1] throws.
        currentItemCount--;
        items[0] = items[currentItemCount];
        items[0].HeapIndex = 0;
        SortDown(items[0]);
        return firstItem;
    }
    
    public void SortUp(T item) {
        // Integer division gives the parent: index 5 → 2, index 1 → 0, and the root 0 → (-1)/2 =
        // 0. The root therefore compares with itself, which ends the loop when CompareTo returns 0
        // for equal items.
        int parentIndex = (item.HeapIndex-1)/2;
        
        while (true) {
            T parentItem = items[parentIndex];
            if (item.CompareTo(parentItem) > 0) {
                Swap(item, parentItem);
            }
            else {
                break;
            }

            parentIndex = (item.HeapIndex-1)/2;
        }
    }

    public void SortDown(T item) {
        while (true) {
            int childIndexLeft = item.HeapIndex * 2 + 1;
            int childIndexRight = item.HeapIndex * 2 + 2;
            if (childIndexLeft >= currentItemCount) {
                return;
            }

            int swapIndex = childIndexLeft;
            // Picks the greater child so that the parent stays greater than both children after
            // the swap.
            if (childIndexRight < currentItemCount && items[childIndexRight].CompareTo(items[childIndexLeft]) > 0) {
                swapIndex = childIndexRight;
            }
            if (item.CompareTo(items[swapIndex]) >= 0) {
                return;
            }
            Swap(item, items[swapIndex]);
        }
    }

    public bool Contains(T item) {
        // The index check skips items past the live count, and the slot check rejects an item
        // whose stored index now holds another item.
        return item.HeapIndex < currentItemCount && Equals(items[item.HeapIndex], item);
    }

    public int Count {
        get {
            return currentItemCount;
        }
    }

    public void UpdateItem(T item) {
        // Only sifts up, so it fits items whose priority has increased.
        SortUp(item);
    }

    void Swap(T itemA, T itemB) {
        items[itemA.HeapIndex] = itemB;
        items[itemB.HeapIndex] = itemA;
        int itemAIndex = itemA.HeapIndex;
        itemA.HeapIndex = itemB.HeapIndex;
        itemB.HeapIndex = itemAIndex;
    }
    
    public void Clear(){
        // Only the count resets; old references stay in the array until they are overwritten.
        currentItemCount = 0;
    }
}

public interface IHeapItem<T> : IComparable<T> {
    int HeapIndex {
        get;
        set;
    }
}
