/*
 * Turns a campaign content file into full content paths, then tracks a player's progress through
 * that campaign. Campaign prefixes the starting pack and each map name with their content folders.
 * CampaignState holds the current map index and map, the duel and collected card packs, and the
 * allied packs. It fills them either from content through Initialise or from a save stream through
 * LoadData. LoadData reads map, cards and allies in the same order that SaveData writes them, so
 * the two must change together. Setting MapIndex or SelectedAlly also mirrors the value into the
 * debug manager's game state.
 */
using System.Collections.Generic;
using System.IO;
using ALDARO.Cards.GameCards;

namespace ALDARO.GameLogic
{
    public class Campaign
    {
        /// <summary>
        /// Populate is virtual and called from the constructor, so an override in a subclass runs
        /// before that subclass's own constructor body.
        /// </summary>
        public Campaign(FileTypes.Campaign.Campaign campaign_file)
        {
            Populate(campaign_file);
        }

        public string Name { get; private set; }
        public string[] Maps { get; private set; }
        public string StartingPack { get; private set; }

        /// <summary>
        /// Copies the name and builds content paths while keeping the file's map order; for example
        /// a StartingPack of "Pack01" becomes "Cards/GameCards/Packs/Pack01", and a map "Map01"
        /// becomes "Campaigns/Maps/Map01".
        /// </summary>
        protected virtual void Populate(FileTypes.Campaign.Campaign campaign_file)
        {
            Name = campaign_file.Name;
            StartingPack = "Cards/GameCards/Packs/" + campaign_file.StartingPack;
            var maplist = new List<string>();
            foreach (var mapname in campaign_file.Maps)
            {
                maplist.Add("Campaigns/Maps/" + mapname);
            }
            Maps= maplist.ToArray();
        }
    }

    /// <summary>
    /// Save-game state for one Campaign, loaded through the campaign and card managers' Content;
    /// Initialise or LoadData must run before CurrentMap, DuelPack or CollectedCards are used, as
    /// they start unset.
    /// </summary>
    internal class CampaignState
    {
        private Campaign Campaign;

        /// <summary>
        /// Starts at the first map with no ally selected; because both go through their setters,
        /// the debug state records level 0 and ally None at once.
        /// </summary>
        public CampaignState(Campaign campaign)
        {
            MapIndex = 0;
            SelectedAlly = -1;
            Campaign = campaign;
        }

        public Duel CurrentDuel { get; set; }
        private int _mapIndex;
        /// <summary>
        /// Every assignment, the constructor's included, writes the new index as a string to the
        /// debug CampaignLevel entry.
        /// </summary>
        public int MapIndex
        {
            get { return _mapIndex; }
            set
            {
                _mapIndex = value;
                ALDARO_Game.Manager_Debug.GameStateInfo["CampaignLevel"] = _mapIndex.ToString();
            }
        }
        public Map CurrentMap { get; set; }

        // File IO for Map Info
        public bool LoadMap(FileStream stream)
        {
            // Reads the saved index as four bytes in BitConverter's machine byte order, then loads
            // that entry of Campaign.Maps, which must exist since the array is indexed directly.
            var data = new byte[4];
            stream.Read(data, 0, 4);
            MapIndex = System.BitConverter.ToInt32(data, 0);

            var mapFile = ALDARO_Game.Manager_Campaign.Game.Content.Load<FileTypes.Campaign.Map>(Campaign.Maps[MapIndex]);
            CurrentMap = new Map(mapFile);

            // Map.LoadData carries on reading from the stream right after the index, and its
            // result becomes this method's result.
            return CurrentMap.LoadData(stream);
        }

        public bool SaveMap(FileStream stream)
        {
            // The index goes out first as four bytes, ahead of the map's own data, which is the
            // order LoadMap reads back.
            stream.Write(System.BitConverter.GetBytes(MapIndex), 0, 4);

            return CurrentMap.SaveData(stream);
        }

        // Map Resolvers
        public void EndMap()
        {
            // Moves on to the next map in campaign order and loads it fresh from content; a
            // further entry must exist in Maps for the lookup to succeed.
            MapIndex++;
            var mapFile = ALDARO_Game.Manager_Campaign.Game.Content.Load<FileTypes.Campaign.Map>(Campaign.Maps[MapIndex]);
            CurrentMap = new Map(mapFile);
        }

        // Data accessors
        public GameCardPack DuelPack { get; set; }
        public GameCardPack CollectedCards { get; set; }

        // File IO for cards in deck
        public bool LoadCards(FileStream stream)
        {
            // The starting pack is loaded only to build a pack object from its file; its card list
            // is then emptied so that the saved keys replace the starting cards.
            var packfile = ALDARO_Game.Manager_Campaign.Game.Content.Load<FileTypes.Cards.PackGame>(Campaign.StartingPack);
            DuelPack = new GameCardPack(packfile);
            DuelPack.Cards.Clear();

            // The collected pack is always rebuilt here under the name Collected with the human
            // card set path, and only its keys come from the stream.
            CollectedCards = new GameCardPack("Collected", "Cards/GameCards/CSET_GamePack_Human_01");

            // Every read below uses just the first four bytes of this buffer.
            var data = new byte[256];
            stream.Read(data, 0, 4);                // Read in number of cards in Duel Deck

            var length = System.BitConverter.ToInt32(data, 0);

            int len;
            char[] chars;
            string key;

            // Each key is stored as a four-byte length followed by two bytes per char, so the key
            // "AB" takes 4 + 2 + 2 = 8 bytes.
            for (int i = 0; i < length; i++)
            {
                stream.Read(data, 0, 4);            // Read in length of card info.
                len = System.BitConverter.ToInt32(data, 0);
                chars = new char[len];

                for (int t = 0; t < len; t++)
                {
                    stream.Read(data, 0, 2);        // Read in character.
                    chars[t] = System.BitConverter.ToChar(data, 0);
                }

                key = new string(chars);
                DuelPack.Cards.Add(key);
            }

            // The collected deck follows straight after the duel deck, in the same layout of a
            // count followed by keys.
            stream.Read(data, 0, 4);                // Read in number of cards in Collected Deck

            length = System.BitConverter.ToInt32(data, 0);

            for (int i = 0; i < length; i++)
            {
                stream.Read(data, 0, 4);            // Read in length of card info.
                len = System.BitConverter.ToInt32(data, 0);
                chars = new char[len];

                for (int t = 0; t < len; t++)
                {
                    stream.Read(data, 0, 2);        // Read in character.
                    chars[t] = System.BitConverter.ToChar(data, 0);
                }

                key = new string(chars);
                CollectedCards.Cards.Add(key);
            }

            // Always reports success, and LoadData still folds this result into its own.
            return true;
        }

        /// <summary>
        /// Writes the layout LoadCards expects: the duel count and keys, then the collected count
        /// and keys, with each key as a four-byte length and two bytes per char.
        /// </summary>
        public bool SaveCards(FileStream stream)
        {
            stream.Write(System.BitConverter.GetBytes(DuelPack.Cards.Count), 0, 4);     // Write out number of cards in Duel Deck
            foreach (var card in DuelPack.Cards)
            {
                stream.Write(System.BitConverter.GetBytes(card.Length), 0, 4);          // Write out string length
                var chars = card.ToCharArray();
                foreach (var character in chars)
                {
                    // BitConverter.GetBytes on a char yields two bytes, which matches the two-byte
                    // reads in LoadCards.
                    stream.Write(System.BitConverter.GetBytes(character), 0, 2);
                }
            }

            stream.Write(System.BitConverter.GetBytes(CollectedCards.Cards.Count), 0, 4);     // Write out number of cards in Collected Deck
            foreach (var card in CollectedCards.Cards)
            {
                stream.Write(System.BitConverter.GetBytes(card.Length), 0, 4);          // Write out string length
                var chars = card.ToCharArray();
                foreach (var character in chars)
                {
                    stream.Write(System.BitConverter.GetBytes(character), 0, 2);
                }
            }

            return true;
        }

        // Data accessors
        private List<GameCardPack> _allies = new List<GameCardPack>();
        public List<GameCardPack> Allies { get { return _allies; } }
        public int NumberOfAllies { get { return _allies.Count; } }

        private int _selectedAlly;
        /// <summary>
        /// Any value is stored; only an index inside Allies puts that ally's name in the debug
        /// entry, and anything else, such as -1, records None.
        /// </summary>
        public int SelectedAlly 
        {
            get { return _selectedAlly; }
            set { 
                    _selectedAlly = value;
                    if (_selectedAlly >= 0 && _selectedAlly < Allies.Count)
                        ALDARO_Game.Manager_Debug.GameStateInfo["CampaignAlly"] = Allies[_selectedAlly].Name;
                    else
                        ALDARO_Game.Manager_Debug.GameStateInfo["CampaignAlly"] = "None";
                }
        }

        // File IO for allies
        public bool LoadAllies(FileStream stream)
        {
            var data = new byte[256];
            stream.Read(data, 0, 4);                // Read in number of allies

            var length = System.BitConverter.ToInt32(data, 0);

            // The selected index is stored ahead of the ally paths, so when it is set here Allies
            // may not yet hold that pack and the debug entry can read None.
            stream.Read(data, 0, 4);
            SelectedAlly = System.BitConverter.ToInt32(data, 0);

            int len;
            char[] chars;
            string key;
            for (int i = 0; i < length; i++)
            {
                stream.Read(data, 0, 4);            // Read in length of pack path.
                len = System.BitConverter.ToInt32(data, 0);
                chars = new char[len];

                for (int t = 0; t < len; t++)
                {
                    stream.Read(data, 0, 2);        // Read in character.
                    chars[t] = System.BitConverter.ToChar(data, 0);
                }

                key = new string(chars);
                // Each saved string is a content path for a PackGame, loaded through the card
                // manager and passed with the loaded file to GameCardPack.
                var packFile = ALDARO_Game.Manager_Card.Game.Content.Load<FileTypes.Cards.PackGame>(key);
                Allies.Add(new GameCardPack(packFile, key));
            }

            // Repeats the setter's debug update now that the paths have been added, so a saved
            // selection of 2 with three allies shows the third ally's name rather than None.
            if (_selectedAlly >= 0 && _selectedAlly < Allies.Count)
                ALDARO_Game.Manager_Debug.GameStateInfo["CampaignAlly"] = Allies[_selectedAlly].Name;
            else
                ALDARO_Game.Manager_Debug.GameStateInfo["CampaignAlly"] = "None";

            return true;
        }

        /// <summary>
        /// Writes the ally count, then SelectedAlly, then each ally's Path as a length plus two
        /// bytes per char, which is the order LoadAllies reads.
        /// </summary>
        public bool SaveAllies(FileStream stream)
        {
            stream.Write(System.BitConverter.GetBytes(Allies.Count), 0, 4);     // Write out the number of allies

            stream.Write(System.BitConverter.GetBytes(SelectedAlly), 0, 4);     // Write out the selected ally
            foreach (var ally in Allies)
            {
                stream.Write(System.BitConverter.GetBytes(ally.Path.Length), 0, 4);          // Write out string length
                var chars = ally.Path.ToCharArray();
                foreach (var character in chars)
                {
                    stream.Write(System.BitConverter.GetBytes(character), 0, 2);
                }
            }

            return true;
        }

        // Data is pre-populated with initial content
        public void Initialise()
        {
            //Map
            var mapFile = ALDARO_Game.Manager_Campaign.Game.Content.Load<FileTypes.Campaign.Map>(Campaign.Maps[0]);
            // A new game begins on the first map of the campaign.
            CurrentMap = new Map(mapFile);
            
            //Cards
            var packFile = ALDARO_Game.Manager_Campaign.Game.Content.Load<FileTypes.Cards.PackGame>(Campaign.StartingPack);
            DuelPack = new GameCardPack(packFile);
            // The collection starts as a copy of every key in the starting duel pack, so each
            // starting card also counts as collected, duplicates included.
            CollectedCards = new GameCardPack("Collected", "Cards/GameCards/CSET_GamePack_Human_01");
            foreach (var card in DuelPack.Cards)
            {
                CollectedCards.Cards.Add(card);
            }
        }

        // Called to load data from the save game file
        public bool LoadData(FileStream stream)
        {
            // All three loaders run even after one of them fails, in the order SaveData writes; a
            // false from any one makes the whole result false.
            var returnvalue = true;

            if (!LoadMap(stream))
                returnvalue = false;

            if (!LoadCards(stream))
                returnvalue = false;

            if (!LoadAllies(stream))
                returnvalue = false;
            
            return returnvalue;
        }

        // Called to save data to the save game file
        public bool SaveData(FileStream stream)
        {
            // Map, cards and allies are written in this order, and LoadData relies on it to read
            // the stream back.
            var returnvalue = true;

            if (!SaveMap(stream))
                returnvalue = false;

            if (!SaveCards(stream))
                returnvalue = false;

            if (!SaveAllies(stream))
                returnvalue = false;

            return returnvalue;
        }
    }
}
