using UnityEngine;

namespace QuickGolf
{
    /// <summary>
    /// The ball: the flag's trigger holes it, a coin's trigger takes the coin, and leaving the
    /// screen loses it.
    /// </summary>
    public class Ball : MonoBehaviour
    {
        public Transform TransBall { get { return transform; } }
        public Collider2D ColliderBall { get { return GetComponent<Collider2D>(); } }
        public Rigidbody2D RigidBall { get { return GetComponent<Rigidbody2D>(); } }
        /// <summary>
        /// Coins for holing the ball, set by the theme.
        /// </summary>
        public int CoinsChipIn { get; set; }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.name == "Flag")
            {
                // The flag is switched off so one hole is counted once; RestartLevel switches it on.
                other.enabled = false;
                GameEvent.OnBallInHole();
            }
            else if (other.name.StartsWith("Coin"))
            {
                GameEvent.OnCoinTaken();
            }
        }

        private void OnBecameInvisible()
        {
            GameEvent.OnBallLost();
        }
    }
}
