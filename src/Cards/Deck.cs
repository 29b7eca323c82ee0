/*
 * Holds an ordered pile of cards in a linked list whose first node is the top and last node the
 * bottom. The Peek and Get methods read or remove from either end and return null on an empty
 * deck, while GetRandom throws instead. Random placement and shuffling share one Random instance
 * per deck. Shuffle tags each card with a random key, sorts by that key and rebuilds the list in
 * the new order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ALDARO.Cards
{
    // Keeps a linked list of cards
    public class Deck
    {
        /// <summary>
        /// The list is also exposed through Cards, so outside code can reorder or change it
        /// directly; Count and the end methods read this same list.
        /// </summary>
        private LinkedList<Card> _cards = new LinkedList<Card>();
        public LinkedList<Card> Cards
        {
            get { return _cards; }
        }
        private Random _rand = new Random();

        public int Count
        {
            get { return _cards.Count; }
        }

        public Card PeekTop()
        {
            if (_cards.Count == 0)
            {
                return null;
            }
            return _cards.First();
        }

        public Card PeekBottom()
        {
            if (_cards.Count == 0)
            {
                return null;
            }
            return _cards.Last();
        }

        public Card GetTop()
        {
            if (_cards.Count == 0)
            {
                return null;
            }

            Card top = _cards.First();
            _cards.RemoveFirst();
            return top;
        }

        /// <summary>
        /// Takes up to number cards off the top, with the first one removed at index 0. A larger
        /// request is clipped, e.g. 5 from a 3-card deck returns all 3 and empties the deck. An
        /// empty deck gives null, not an empty array.
        /// </summary>
        public Card[] GetTop(int number)
        {
            if (_cards.Count == 0)
            {
                return null;
            }
            if (number > _cards.Count)
            {
                number = _cards.Count;
            }

            Card[] put = new Card[number];
            for (int i = 0; i < number; ++i)
            {
                put[i] = _cards.First();
                _cards.RemoveFirst();
            }

            return put;
        }

        public Card GetBottom()
        {
            if (_cards.Count == 0)
            {
                return null;
            }

            Card bottom = _cards.Last();
            _cards.RemoveLast();
            return bottom;
        }

        /// <summary>
        /// Mirror of GetTop(int): index 0 holds the former bottom card, index 1 the card that was
        /// above it.
        /// </summary>
        public Card[] GetBottom(int number)
        {
            if (_cards.Count == 0)
            {
                return null;
            }
            if (number > _cards.Count)
            {
                number = _cards.Count;
            }

            Card[] put = new Card[number];
            for (int i = 0; i < number; ++i)
            {
                put[i] = _cards.Last();
                _cards.RemoveLast();
            }

            return put;
        }

        /// <summary>
        /// Returns a uniformly chosen card without removing it, walking rand nodes from the top
        /// because a linked list has no indexing.
        /// </summary>
        public Card GetRandom()
        {
            int max = _cards.Count;

            if (max == 0)
            {
                throw new System.InvalidOperationException("Attempting to get card from empty deck");
            }
            else if (max == 1)
            {
                return _cards.First();
            }
            else
            {
                int rand = _rand.Next(max);
                LinkedListNode<Card> node = _cards.First;
                for (int i = 0; i < rand; ++i)
                {
                    node = node.Next;
                }
                return node.Value;
            }

        }

        public void AddTop(Card c)
        {
            _cards.AddFirst(c);
        }

        public void AddBottom(Card c)
        {
            _cards.AddLast(c);
        }

        /// <summary>
        /// With two or more cards the new card goes after a random node at index 0 to max-1, so it
        /// lands at position 1 to max and never becomes the top; e.g. in a 4-card deck rand 3 puts
        /// it at the bottom. Smaller decks take it on top.
        /// </summary>
        public void AddRandom(Card c)
        {
            int max = _cards.Count;

            if (max < 2)
            {
                _cards.AddFirst(c);
            }
            else
            {
                int rand = _rand.Next(max);
                LinkedListNode<Card> node = _cards.First;
                for (int i = 0; i < rand; ++i)
                {
                    node = node.Next;
                }
                _cards.AddAfter(node, c);
            }
        }

        public void AppendDeck(Deck source)
        {
            foreach (Card c in source.Cards)
            {
                this.Cards.AddLast(c);
            }
        }

        /// <summary>
        /// Orders pairs by descending random key.
        /// </summary>
        private static int ShuffleCompare(KeyValuePair<int, Card> x, KeyValuePair<int, Card> y)
        {
            return y.Key - x.Key;
        }

        public void Shuffle()
        {
            List<KeyValuePair<int, Card>> randCards = new List<KeyValuePair<int, Card>>(_cards.Count);
            foreach (Card c in _cards)
            {
                randCards.Add(new KeyValuePair<int, Card>(_rand.Next(), c));
            }
            randCards.Sort(ShuffleCompare);
            _cards.Clear();
            foreach (KeyValuePair<int, Card> pair in randCards)
            {
                _cards.AddLast(pair.Value);
            }
        }

        public void Destroy()
        {
            foreach (Card c in this.Cards)
            {
                c.Destroy();
            }
        }
    }
}
