/*
 * Builds one entry of an awardment list. The constructor fixes the type, loads the small on and
 * off icons and the list font through the supplied ContentManager, and fills the display name and
 * description from that type. Draw then renders the entry at Position, bright or dimmed depending
 * on Complete, which starts false and is left for callers to set. Position starts at the origin,
 * so callers need to place each entry before drawing or entries will overlap.
 */
using System;
using System.Resources;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SyviVan{
    public class Awardment{
        Texture2D awardmentSmallIconOn, awardmentSmallIconOff;

        SpriteFont awardmentListText;

        /// <summary>
        /// inactiveColor tints both text lines of an incomplete entry; awardmentColor tints only
        /// the description of a completed one.
        /// </summary>
        Color inactiveColor, awardmentColor;

        public string Description, AwardmentName;
        public AwardmentType CurrentAwardmentType;

        public Vector2 Position;

        public bool Complete;

        /// <summary>
        /// Every construction calls content.Load three times; ContentManager hands back its cached
        /// asset for a name it has already loaded.
        /// </summary>
        public Awardment(AwardmentType initialAwardmentType, ContentManager content){
            Position = Vector2.Zero;

            CurrentAwardmentType = initialAwardmentType;

            Complete = false;

            inactiveColor = new Color(0.25f,0.25f,0.25f);
            awardmentColor = new Color(0.87f,0.79f,0.7f);

            awardmentSmallIconOn = content.Load<Texture2D>("UI\\AwardmentIconSmallOn");
            awardmentSmallIconOff = content.Load<Texture2D>("UI\\AwardmentIconSmallOff");

            awardmentListText = content.Load<SpriteFont>("Fonts\\ArcadeFontTexture");

            // A type with no case here leaves Description and AwardmentName null, and Draw then
            // shows only the number followed by " - " and an indented empty line.
            switch (CurrentAwardmentType){
                case AwardmentType.YouCompleteMe:
                    Description = "Finish All Normal Levels";
                    AwardmentName = "You Complete Me";
                break;
                case AwardmentType.CompleteExpert:
                    Description = "Finish All Expert Levels";
                    AwardmentName = "Complete Expert";
                break;
                case AwardmentType.CollectAllGems:
                    Description = "Collect All Gems in a Level";
                    AwardmentName = "Got Those Gems";
                break;
                case AwardmentType.GluttonForPunishment:
                    Description = "Die 100 Times";
                    AwardmentName = "Glutton For Punishment";
                break;
                case AwardmentType.LevelWithoutDeath:
                    Description = "Complete a level without dying";
                    AwardmentName = "Death Sucks";
                break;
                case AwardmentType.OuchThatsPointy:
                    Description = "Die by landing on some spikes";
                    AwardmentName = "Ouch That's Pointy";
                break;
                case AwardmentType.MightyQuick:
                    Description = "Finish a level in under 7 seconds";
                    AwardmentName = "Mighty Quick";
                break;
                case AwardmentType.TenSpot:
                    Description = "Collect all gems in ten levels";
                    AwardmentName = "Ten Spot";
                break;
                case AwardmentType.CloseCall:
                    Description = "Get the flag after lava has reached it";
                    AwardmentName = "Close Call";
                break;
                case AwardmentType.FunSloth:
                    Description = "Find the mythical fun sloth";
                    AwardmentName = "Fun Sloth";
                break;
                case AwardmentType.BatOutofHell:
                    Description = "Get killed by a fire bat";
                    AwardmentName = "Bat out of hell";
                break;
                case AwardmentType.BurningForYou:
                    Description = "Die 100 times in lava";
                    AwardmentName = "Burning for you";
                break;
                case AwardmentType.IntoTheDarkness:
                    Description = "Complete an expert level";
                    AwardmentName = "Into the darkness";
                break;
                case AwardmentType.KeepTrying:
                    Description = "Die 10 Times on 1 level";
                    AwardmentName = "Keep Trying";
                break;
                case AwardmentType.FindAFasterWay:
                    Description = "Finish Level 34 in under 50 seconds";
                    AwardmentName = "Find A Faster Way";
                break;
            }

        }

        /// <summary>
        /// number is the label shown before the name, so number 3 on a "Ten Spot" entry gives the
        /// heading "3 - Ten Spot". Text starts 40 pixels right of Position, with the heading at Y+5
        /// and the description at Y+30, while the icon sits at Y+15.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, int number){
            // Draws the off icon in black, 2 pixels right of and below the icon drawn next, as a
            // drop shadow in both states.
            spriteBatch.Draw(awardmentSmallIconOff, new Vector2(this.Position.X + 2, this.Position.Y + 15 + 2), Color.Black);

            if (this.Complete == true){
                // Convert.ToInt32 rounds the float position to the nearest integer with ties to
                // even, so X = 10.5 lands at 10. Both branches take the size from
                // awardmentSmallIconOn, so the on and off icons fill the same rectangle.
                spriteBatch.Draw(awardmentSmallIconOn, new Rectangle(Convert.ToInt32(this.Position.X), Convert.ToInt32(this.Position.Y + 15), awardmentSmallIconOn.Width, awardmentSmallIconOn.Height), Color.White);
                Utilities.DrawFontWithShadow(awardmentListText, number.ToString() + " - " + AwardmentName, new Vector2(this.Position.X + 40, this.Position.Y + 5), Color.White, spriteBatch, Color.Black);
                // The four leading spaces indent the description under the heading.
                Utilities.DrawFontWithShadow(awardmentListText, "    " + Description, new Vector2(this.Position.X + 40, this.Position.Y + 30), awardmentColor, spriteBatch, Color.Black);
            }else{
                spriteBatch.Draw(awardmentSmallIconOff, new Rectangle(Convert.ToInt32(this.Position.X), Convert.ToInt32(this.Position.Y + 15), awardmentSmallIconOn.Width, awardmentSmallIconOn.Height), Color.White);
                // An incomplete entry draws heading and description alike in inactiveColor, with
                // the same black shadow.
                Utilities.DrawFontWithShadow(awardmentListText, number.ToString() + " - " + AwardmentName, new Vector2(this.Position.X + 40, this.Position.Y + 5), inactiveColor, spriteBatch, Color.Black);
                Utilities.DrawFontWithShadow(awardmentListText, "    " + Description, new Vector2(this.Position.X + 40, this.Position.Y + 30), inactiveColor, spriteBatch, Color.Black);
            }
        }

    }
}
