using UnityEngine;
using UnityEngine.UI;

namespace QuickGolf
{
    /// <summary>
    /// One item of the themes shop. Its children named Active, Select and NeedCoins show its state,
    /// and its "Coins" text the price.
    /// </summary>
    public class MenuTheme
    {
        public enum States
        {
            Active,
            Select,
            NeedCoins
        }

        private Transform item;

        public MenuTheme(Transform item)
        {
            this.item = item;
        }

        public string Name { get { return item.name; } }
        public int CoinsNeed { get; private set; }
        public States CurrentState { get; private set; }

        public void SetCoins(int coins)
        {
            CoinsNeed = coins;
            item.FindDeepChild("Coins").GetComponent<Text>().text = ""+coins;
        }

        public void ChangeState(States state)
        {
            CurrentState = state;
            item.Find(States.Active.ToString()).gameObject.SetActive(state == States.Active);
            item.Find(States.Select.ToString()).gameObject.SetActive(state == States.Select);
            item.Find(States.NeedCoins.ToString()).gameObject.SetActive(state == States.NeedCoins);
        }
    }
}
