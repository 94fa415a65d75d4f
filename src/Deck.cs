/*
 * Holds a 52-card list built from four suit values and thirteen rank values; Shuffle reorders it
 * randomly and TakeCard deals from the front.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class Deck
{
    System.Random rnd = new Random();

    public Deck()
    {
        this.Reset();
    }

    public List<Card> Cards { get; set; }

    public void Reset()
    {
        this.Cards =
            (from s in Enumerable.Range(1, 4)
             from c in Enumerable.Range(1, 13)
             select new Card()
             {
                 suite = (Suite)s,
                 rank = (Rank)c
             }
            ).ToList();
    }


    public void Shuffle()
    {
        // Sorting by a fresh Guid per card gives a random order.
        this.Cards = this.Cards.OrderBy(c => Guid.NewGuid()).ToList();
    }

    public Card TakeCard()
    {
        // On an empty deck this yields null and nothing is removed.
        var topCard = this.Cards.FirstOrDefault();
        this.Cards.Remove(topCard);
        return topCard;
    }

    int Compare(Card x)
    {
        return rnd.Next();
    }
}

public class Card
{
    public Suite suite { get; set; }
    public Rank rank { get; set; }
}
