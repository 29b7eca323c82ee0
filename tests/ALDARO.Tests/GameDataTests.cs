/*
 * Loads the built content straight from the test output folder, without starting the game, and
 * checks the card sets against the card metadata and the trait factory. Each card's type must map
 * to a layout whose model, view and controller are short names of types found in the game
 * assembly, and every trait a game card names must be registered. The factory's private table is
 * then read, so the test can also require each registered name to be carried by at least one card.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ALDARO.Cards.GameCards;
using ALDARO.FileTypes.Cards;
using ALDARO.FileTypes.MetaData;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Xunit;

namespace ALDARO.Tests
{
    /// <summary>
    /// The shipped data as the content build wrote it: every card can be laid out and every
    /// registered trait comes up on some card.
    /// </summary>
    public class GameDataTests
    {
        [Fact]
        public void EveryCardHasALayoutAndEveryTraitIsCarried()
        {
            string root = Path.Combine(AppContext.BaseDirectory, "Content");
            ContentManager content = new ContentManager(new GameServiceContainer(), root);
            Meta_CardManager meta = content.Load<Meta_CardManager>("Cards/Card_MetaData");

            // Each layout names types the game assembly registers by their short names.
            Assembly game = typeof(ALDARO_Game).Assembly;
            // Fails on any full name the game assembly cannot resolve, then keeps the part after
            // the last dot, so Ns.GCM_Player becomes GCM_Player; a name with no dot is kept whole,
            // since LastIndexOf gives -1 and the substring starts at 0.
            Func<string[], HashSet<string>> shortNames = names => new HashSet<string>(names.Select(n =>
            {
                Assert.True(game.GetType(n) != null, "Type not in the game: " + n);
                return n.Substring(n.LastIndexOf('.') + 1);
            }));
            HashSet<string> models = shortNames(meta.ModelTypes), views = shortNames(meta.ViewTypes), controllers = shortNames(meta.ControllerTypes);

            // The registered names live in the factory's private table.
            GameCardTraitFactory factory = new GameCardTraitFactory();
            // CreateFunctors is declared on the generic base class, so the field is looked up
            // there and read through the non-generic IDictionary to reach its keys.
            FieldInfo table = typeof(GrabBag.BasicFactory<string, GameCardTrait>).GetField("CreateFunctors", BindingFlags.NonPublic | BindingFlags.Instance);
            string[] registered = ((System.Collections.IDictionary)table.GetValue(factory)).Keys.Cast<string>().ToArray();
            HashSet<string> carried = new HashSet<string>();
            int cards = 0;
            foreach (string file in Directory.GetFiles(Path.Combine(root, "Cards"), "CSET_*.xnb", SearchOption.AllDirectories))
            {
                // Turns the file path into the asset name Load expects: relative to the content
                // root, with no extension and forward slashes.
                string asset = Path.ChangeExtension(Path.GetRelativePath(root, file), null).Replace('\\', '/');
                foreach (KeyValuePair<string, Card> card in content.Load<Dictionary<string, Card>>(asset))
                {
                    cards++;
                    Assert.True(meta.Layouts.ContainsKey(card.Value.CardType), card.Key + " has no layout for " + card.Value.CardType);
                    CardLayout layout = meta.Layouts[card.Value.CardType];
                    Assert.Contains(layout.Model, models);
                    Assert.Contains(layout.View, views);
                    Assert.Contains(layout.Controller, controllers);

                    GameCard gameCard = card.Value as GameCard;
                    if (gameCard != null)
                        foreach (string trait in gameCard.Traits.Concat(gameCard.AdditiveTraits).Concat(gameCard.SubtractiveTraits))
                        {
                            Assert.True(factory.IsRegistered(trait), card.Key + " names an unknown trait " + trait);
                            carried.Add(trait);
                        }
                }
            }

            // Guards against a file pattern that matches nothing, which would let every check
            // above pass on no cards.
            Assert.True(cards > 0);
            Assert.Equal(74, registered.Length);
            Assert.Empty(registered.Except(carried));
        }
    }
}
