/*
 * Holds a level's blocks and tests a rectangle against the active ones, besides drawing and
 * resetting them all. Every check first clears HasCollission, then records the hit in public
 * fields that the caller reads after the call. The two CheckRectangleCollission overloads stop at
 * the first hit. The vertical and ground checks scan the whole list, so the recorded values come
 * from the last intersecting item in list order. Overloads that take a Player also apply kill and
 * bounce effects to it.
 */
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace SyviVan
{
    public class BackgroundObjects : Collection<BackgroundObject>
    {
        /// <summary>
        /// Keeps its old value when a check finds nothing, so read it only while HasCollission is
        /// true.
        /// </summary>
        public Rectangle LastCollission;
        public bool HasCollission;
        /// <summary>
        /// Set by the constructor and not read by any code in this class.
        /// </summary>
        public LayerType CurrentLayerType;
        public BackgroundObjectType LastCollissionObjectType;
        /// <summary>
        /// Index into Items. Only the vertical and ground checks set it.
        /// </summary>
        public int LastCollissionIndex;

        public BackgroundObjects(LayerType initialLayerType)
        {
            CurrentLayerType = initialLayerType;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (var background in Items)
            {
                background.Draw(spriteBatch);
            }
        }

        public void Reset()
        {
            foreach (var background in Items)
            {
                background.Reset();
            }
        }

        public bool CheckRectangleCollission(Rectangle sourceRectangle, Player currentPlayer, SoundBank soundBank)
        {
            // Returns before HasCollission is reset, so a dying or dead player leaves the flags
            // from the previous check unchanged.
            if (currentPlayer.CurrentMovementState == MovementState.Dieing || currentPlayer.CurrentMovementState == MovementState.Dead)
                return false;

            HasCollission = false;

            // The first active intersecting item wins and the method returns at once, so OnHit
            // runs at most once per call.
            foreach (var background in Items)
            {
                if (background.Active && background.ObjectRectangle.Intersects(sourceRectangle))
                {
                    LastCollission = background.ObjectRectangle;
                    HasCollission = true;

                    if (background.KillPlayer)
                    {
                        currentPlayer.FireDeath = background.FireBlock;
                        currentPlayer.OnHit(soundBank, background.Position);
                        // Adds to a program-wide death statistic.
                        Program.SpikeDeaths++;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Records only the bounds and the flag. LastCollissionIndex and LastCollissionObjectType
        /// are left as they were.
        /// </summary>
        public bool CheckRectangleCollission(Rectangle sourceRectangle)
        {
            HasCollission = false;

            foreach (var background in Items)
            {
                if (background.Active && background.ObjectRectangle.Intersects(sourceRectangle))
                {
                    LastCollission = background.ObjectRectangle;
                    HasCollission = true;

                    return true;
                }
            }

            return false;
        }

        public bool CheckVerticleRectangleCollission(Rectangle sourceRectangle, Vector2 speed, int playerHeight, Player currentPlayer, SoundBank soundBank)
        {
            HasCollission = false;

            // The loop never exits early. If items 2 and 5 both intersect, LastCollissionIndex
            // ends at 5, and each killing item calls OnHit.
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Active && Items[i].ObjectRectangle.Intersects(sourceRectangle))
                {
                    LastCollission = Items[i].ObjectRectangle;
                    HasCollission = true;
                    LastCollissionObjectType = Items[i].CurrentBackgroundObjectType;
                    LastCollissionIndex = i;

                    // A null player is allowed here, and then only the collision is recorded. This
                    // path does not count SpikeDeaths.
                    if (currentPlayer != null && Items[i].KillPlayer)
                    {
                        currentPlayer.FireDeath = Items[i].FireBlock;
                        currentPlayer.OnHit(soundBank, Items[i].Position);
                    }
                }
            }

            return HasCollission;
        }

        public bool CheckGroundRectangleCollission(Rectangle sourceRectangle, Vector2 speed, Player currentPlayer, SoundBank soundBank)
        {
            HasCollission = false;

            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Active && Items[i].ObjectRectangle.Intersects(sourceRectangle))
                {
                    LastCollission = Items[i].ObjectRectangle;
                    HasCollission = true;
                    LastCollissionIndex = i;

                    // currentPlayer is used without a null check, so this overload needs a real
                    // player.
                    if (Items[i].BounceBlock)
                    {
                        currentPlayer.IsBounced = true;
                        currentPlayer.BounceSpeed = Items[i].BounceSpeed;
                    }

                    if (Items[i].KillPlayer)
                    {
                        currentPlayer.FireDeath = Items[i].FireBlock;
                        currentPlayer.OnHit(soundBank, Items[i].Position);
                        Program.SpikeDeaths++;
                    }
                }
            }

            return HasCollission;
        }

        /// <summary>
        /// Same scan as the overload above, with no player effects.
        /// </summary>
        public bool CheckGroundRectangleCollission(Rectangle sourceRectangle, Vector2 speed, SoundBank soundBank)
        {
            HasCollission = false;

            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Active && Items[i].ObjectRectangle.Intersects(sourceRectangle))
                {
                    LastCollission = Items[i].ObjectRectangle;
                    HasCollission = true;
                    LastCollissionIndex = i;
                }
            }

            return HasCollission;
        }
    }
}
