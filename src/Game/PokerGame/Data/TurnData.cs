/*
 * Pairs a bet amount with the kind of turn taken. The empty constructor lets XML serialization
 * create instances, and the other constructor sets both fields.
 */
using UnityEngine;
using System.Xml.Serialization;
using Game.PokerGame.Data;
using System.Security.Cryptography;

namespace Game.PokerGame.Data
{
    public class TurnData
    {
        public long betAmount; 
        [XmlEnum]
        public TurnType turnType;
        public TurnData()
        {

        }
        public TurnData(long betAmount, TurnType turnType)
        {
            this.betAmount = betAmount;
            this.turnType = turnType;
        }
    }
}
