using System;
using Microsoft.Xna.Framework;

namespace WordGame
{
    /// <summary>
    /// timer that counts down by using game time values, this should be updated every game tick.
    /// 
    /// </summary>
    public class CountDownTimer
    {

        /// <summary>
        /// Starts at 0, so a new timer reads Expired until start is called; the constructor only
        /// stores WaitTime.
        /// </summary>
        private double timeLeft;
        public double WaitTime { get; set; }
        public Boolean Paused { get; set; }
        public Boolean Processed { get; set; }
        public Boolean Expired
        {
            get { return timeLeft <= 0f; }
        }
        /// <summary>
        /// Constructor sets the wait time
        /// </summary>
        /// <param name="waitTime"></param>
        public CountDownTimer(double waitTime)
        {
            WaitTime = waitTime;
        }

        /// <summary>
        /// starts up the count down
        /// </summary>
        /// <param name="waitTime"></param>
        public void start(double waitTime)
        {
            // Uses the argument, not WaitTime.
            timeLeft = waitTime;
            Processed = false;
        }

        /// <summary>
        /// Call this method every time chunk to check if it has expired
        /// </summary>
        /// <param name="gameTime"></param>
        public void update(GameTime gameTime) { 
            // Counts in milliseconds and can overshoot below zero by up to one frame; once at or
            // below zero it stops changing.
            if(timeLeft>0 && !Paused)
            timeLeft-=gameTime.ElapsedGameTime.TotalMilliseconds;
        }
    }
}
