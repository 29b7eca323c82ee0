/*
 * Keeps values in a linked list sorted by ascending integer priority, so the lowest number is
 * dequeued first. Enqueue walks the list from the head to find the insertion point, while Peek and
 * Dequeue read only the head. Values and Nodes copy the current order into new arrays.
 */
using System.Linq;
using System.Collections.Generic;

namespace ALDARO.GrabBag
{
    internal class PriorityQueue<T>
    {
        public class Node
        {
            public T Value;
            public int Priority;
            public Node(T value, int priority)
            {
                this.Value = value;
                this.Priority = priority;
            }
        }

        private LinkedList<Node> _contents = new LinkedList<Node>();

        public void Enqueue(T value, int priority)
        {
            var newNode = new Node(value, priority);
            // An empty list has no node to walk from, so the first node is simply appended.
            if (_contents.Count == 0)
            {
                _contents.AddLast(newNode);
                return;
            }

            var current = _contents.First;
            // Stops at the last node whose successor has priority above the new one, so equal
            // priorities keep arrival order.
            while (current.Next != null)
            {
                if(current.Next.Value.Priority > newNode.Priority)
                    break;
                current = current.Next;
            }
            // The walk never inserts ahead of the head by itself, so this handles a new lowest
            // priority. For example, with 2 and 5 queued, new 1 stops at 2 and goes before it,
            // while new 3 also stops at 2 and goes after it, giving 2, 3, 5.
            if (current.Value.Priority > newNode.Priority)
                _contents.AddBefore(current, newNode);
            else
                _contents.AddAfter(current, newNode);
        }

        public T Peek()
        {
            if (_contents.Count > 0)
                return _contents.First.Value.Value;

            // An empty queue yields default(T) rather than throwing.
            return default(T);
        }

        public T Dequeue()
        {
            if (_contents.Count > 0)
            {
                T ret = _contents.First.Value.Value;
                _contents.RemoveFirst();
                return ret;
            }
            else
            {
                // As with Peek, an empty queue returns default(T) and is left unchanged.
                return default(T);
            }
        }

        public T[] Values
        {
            get 
            {
                List<T> ts = new List<T>();
                foreach (var node in _contents)
                    ts.Add(node.Value);
                return ts.ToArray();   
            }
        }

        public Node[] Nodes
        {
            get 
            {
                // The array is new, but it holds the stored Node objects themselves, in queue
                // order.
                return _contents.ToArray();
            }
        }


        public void Clear()
        {
            _contents.Clear();
        }

    }
}
