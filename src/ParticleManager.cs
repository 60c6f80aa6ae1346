/*
 * Keeps a fixed pool of 100 particles that are reused instead of created for each effect.
 * StartParticles switches up to count inactive particles on at a point, giving each a lifetime,
 * size, speed, texture number and color chosen by particle type, plus a random direction. Update,
 * run each frame, counts each active particle's timer down by Program.ElapsedTime, moves it, and
 * switches it off when the timer runs out. Draw renders only the active ones, and Reset switches
 * them all off at once. Because the pool never grows, a burst started while most particles are
 * still alive gets fewer than it asked for.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;
using System.Linq;
 
namespace SyviVan
{
    public class ParticleManager
    {
        private const float BEAM_PARTICLE_INITIAL_SPEED = -300;
        private float particleTimer; 
        public List<Particle> ListOfParticles;
        public bool UseIndividualParticleTimer;
        /// <summary>
        /// Created unseeded, so particle directions do not follow the seed given to GameObject.
        /// </summary>
        private Random newRandom;
        private int randomX, randomY;
        private float alphaAmount;
        private Vector2 startLocation;
        private int particleCount;
        /// <summary>
        /// Downward drift added in Update, kept separate from GameObject.Gravity.
        /// </summary>
        private const float GRAVITY = 250.0f;
        public Color DefaultColor;
        public int TextureID;
        public int Width, Height;
        /// <summary>
        /// The whole pool is allocated here; nothing else in this class adds to ListOfParticles.
        /// </summary>
        public ParticleManager()
        {
            ListOfParticles = new List<Particle>();
            newRandom=new Random();
            for (int i = 0; i < 100; i++){
                Particle newParticle = new Particle();
                ListOfParticles.Add(newParticle);
            }
        }
        public void Update()
        {
            // Particle is a class, since these writes through the list indexer would not compile
            // for a struct, so each update changes the pooled object directly.
            for (int i = 0; i < ListOfParticles.Count; i++){
                if (ListOfParticles[i].Active == true){
                    ListOfParticles[i].ParticleTimer -= Program.ElapsedTime;
                    // A particle whose timer reaches zero or below is switched off without moving
                    // on that frame. With a 0.75 lifetime and 0.25 elapsed per frame, it moves on
                    // two frames and is switched off on the third.
                    if (ListOfParticles[i].ParticleTimer <= 0){
                        ListOfParticles[i].Active = false;
                    }else{
                        ListOfParticles[i].Position.X += ListOfParticles[i].Speed.X * ListOfParticles[i].Direction.X * Program.ElapsedTime;
                        // Vertical motion is the particle's own velocity plus GRAVITY times
                        // elapsed time. Speed and Direction never change here, so the downward
                        // pull is a steady drift, not an acceleration. Example: Speed.Y 300,
                        // Direction.Y -0.5 and elapsed 0.1 give -15 + 25 = +10, a net move of 10
                        // pixels down.
                        ListOfParticles[i].Position.Y += (ListOfParticles[i].Speed.Y * ListOfParticles[i].Direction.Y * Program.ElapsedTime) + (Program.ElapsedTime * GRAVITY);
                    }
                }
            }
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            // ToList iterates over a copy of the list, so the list may change during the loop
            // without breaking enumeration; the particles themselves are the same shared objects.
            foreach (Particle tempParticle in ListOfParticles.ToList()){
                if (tempParticle.Active == true)
                    tempParticle.Draw(spriteBatch);
            }
        }
        /// <summary>
        /// Switches every particle off at once, leaving the whole pool free for the next
        /// StartParticles call.
        /// </summary>
        public void Reset(){
            foreach (Particle tempParticle in ListOfParticles.ToList()){
                tempParticle.Active = false;
            }
        }
        /// <summary>
        /// Activates at most count particles, taking the first inactive ones in list order. If
        /// fewer than count are free, only those start and the rest of the request is dropped.
        /// </summary>
        public void StartParticles(Vector2 position, int count, Particle.ParticleType currentParticleType){
            int i = 0;
            foreach (Particle tempParticle in ListOfParticles.ToList()){
                if (tempParticle.Active == false){
                    tempParticle.Active = true;
                    // Vector2 is a struct, so each particle gets its own copy of the start point.
                    tempParticle.Position = position;
                    // Every case gives a 0.75 lifetime and a white color; only EnemyBigBlue
                    // differs, at 32 by 32 with speed 600, twice the others. A type with no case
                    // here keeps the timer, size, speed, texture and color left from the
                    // particle's previous use.
                    switch(currentParticleType){
                        case Particle.ParticleType.Grass:
                            tempParticle.ParticleTimer = 0.75f;
                            tempParticle.Width = 16;
                            tempParticle.Height = 16;
                            tempParticle.Speed = new Vector2(300, 300);
                            tempParticle.TextureID = 11;
                            tempParticle.DrawColor = Color.White;
                            break;
                        case Particle.ParticleType.Dirt:
                            tempParticle.ParticleTimer = 0.75f;
                            tempParticle.Width = 16;
                            tempParticle.Height = 16;
                            tempParticle.Speed = new Vector2(300, 300);
                            tempParticle.TextureID = 12;
                            tempParticle.DrawColor = Color.White;
                            break;
                        case Particle.ParticleType.Black:
                            tempParticle.ParticleTimer = 0.75f;
                            tempParticle.Width = 16;
                            tempParticle.Height = 16;
                            tempParticle.Speed = new Vector2(300, 300);
                            tempParticle.TextureID = 73;
                            tempParticle.DrawColor = Color.White;
                            break;
                        case Particle.ParticleType.White:
                            tempParticle.ParticleTimer = 0.75f;
                            tempParticle.Width = 16;
                            tempParticle.Height = 16;
                            tempParticle.Speed = new Vector2(300, 300);
                            tempParticle.TextureID = 74;
                            tempParticle.DrawColor = Color.White;
                            break;
                        case Particle.ParticleType.Orange:
                            tempParticle.ParticleTimer = 0.75f;
                            tempParticle.Width = 16;
                            tempParticle.Height = 16;
                            tempParticle.Speed = new Vector2(300, 300);
                            tempParticle.TextureID = 93;
                            tempParticle.DrawColor = Color.White;
                            break;
                        case Particle.ParticleType.EnemyOrange:
                            tempParticle.ParticleTimer = 0.75f;
                            tempParticle.Width = 16;
                            tempParticle.Height = 16;
                            tempParticle.Speed = new Vector2(300, 300);
                            tempParticle.TextureID = 94;
                            tempParticle.DrawColor = Color.White;
                            break;
                        case Particle.ParticleType.EnemyGreen:
                            tempParticle.ParticleTimer = 0.75f;
                            tempParticle.Width = 16;
                            tempParticle.Height = 16;
                            tempParticle.Speed = new Vector2(300, 300);
                            tempParticle.TextureID = 95;
                            tempParticle.DrawColor = Color.White;
                            break;
                        case Particle.ParticleType.EnemyBigBlue:
                            tempParticle.ParticleTimer = 0.75f;
                            tempParticle.Width = 32;
                            tempParticle.Height = 32;
                            tempParticle.Speed = new Vector2(600, 600);
                            tempParticle.TextureID = 96;
                            tempParticle.DrawColor = Color.White;
                            break;
                        case Particle.ParticleType.Gray:
                            tempParticle.ParticleTimer = 0.75f;
                            tempParticle.Width = 16;
                            tempParticle.Height = 16;
                            tempParticle.Speed = new Vector2(300, 300);
                            tempParticle.TextureID = 75;
                            tempParticle.DrawColor = Color.White;
                            break;
                        case Particle.ParticleType.Gold:
                            tempParticle.ParticleTimer = 0.75f;
                            tempParticle.Width = 16;
                            tempParticle.Height = 16;
                            tempParticle.Speed = new Vector2(300, 300);
                            tempParticle.TextureID = 76;
                            tempParticle.DrawColor = Color.White;
                            break;
                        case Particle.ParticleType.Wood:
                            tempParticle.ParticleTimer = 0.75f;
                            tempParticle.Width = 16;
                            tempParticle.Height = 16;
                            tempParticle.Speed = new Vector2(300, 300);
                            tempParticle.TextureID = 77;
                            tempParticle.DrawColor = Color.White;
                            break;
                        case Particle.ParticleType.Yellow:
                            tempParticle.ParticleTimer = 0.75f;
                            tempParticle.Width = 16;
                            tempParticle.Height = 16;
                            tempParticle.Speed = new Vector2(300, 300);
                            tempParticle.TextureID = 78;
                            tempParticle.DrawColor = Color.White;
                            break;
                        case Particle.ParticleType.Red:
                            tempParticle.ParticleTimer = 0.75f;
                            tempParticle.Width = 16;
                            tempParticle.Height = 16;
                            tempParticle.Speed = new Vector2(300, 300);
                            tempParticle.TextureID = 79;
                            tempParticle.DrawColor = Color.White;
                            break;
                        case Particle.ParticleType.Blue:
                            tempParticle.ParticleTimer = 0.75f;
                            tempParticle.Width = 16;
                            tempParticle.Height = 16;
                            tempParticle.Speed = new Vector2(300, 300);
                            tempParticle.TextureID = 5;
                            tempParticle.DrawColor = Color.White;
                            break;
                        case Particle.ParticleType.Green:
                            tempParticle.ParticleTimer = 0.75f;
                            tempParticle.Width = 16;
                            tempParticle.Height = 16;
                            tempParticle.Speed = new Vector2(300, 300);
                            tempParticle.TextureID = 6;
                            tempParticle.DrawColor = Color.White;
                            break;
                        case Particle.ParticleType.Purple:
                            tempParticle.ParticleTimer = 0.75f;
                            tempParticle.Width = 16;
                            tempParticle.Height = 16;
                            tempParticle.Speed = new Vector2(300, 300);
                            tempParticle.TextureID = 10;
                            tempParticle.DrawColor = Color.White;
                            break;
                    }


                    // Each component is drawn from [0, 1) and then negated with even odds, so
                    // Direction.X and Direction.Y each fall in (-1, 1). The vector is not
                    // normalized, so at Speed 300 a particle with direction (0.9, -0.9) moves
                    // faster overall than one with (0.1, -0.1).
                    double X = newRandom.NextDouble();
                    double Y = newRandom.NextDouble();
                    double Z = newRandom.NextDouble();
                    int negativeSignX = newRandom.Next(2);
                    int negativeSignY = newRandom.Next(2);
                    if(negativeSignX != 0){
                        X = X*-1;
                    }
                    if(negativeSignY != 0){
                        Y = Y*-1;
                    }
                    // Example: X = 0.4 with negativeSignX = 1 becomes -0.4, which with Speed.X 300
                    // moves the particle 120 pixels left per unit of elapsed time.
                    tempParticle.Direction = new Vector2((float)X, (float)Y);
                    // i counts the particles activated in this call.
                    i++;
                }
                    // Checked after every visited particle, active or not, so the loop ends as
                    // soon as count particles have been started.
                    if (i >= count)
                        break;
            }
            
        }
    }
}
