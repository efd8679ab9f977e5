/*
 * Keeps static lookup tables for the scene. Add files every object by Name and, depending on its
 * runtime type, also by RoleID or AutoID; pets go into their own table, which only AddPet fills.
 * Remove and RemovePet delete an entry only while it still points at the same instance, so a newer
 * object that took the key stays listed. The Find methods return null on a miss, and Clear empties
 * the tables and destroys what they held.
 */
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.GameCore;
using AldaRix.GameEngine.GoodsPack;
using AldaRix.GameEngine.Interface;

namespace AldaRix.GameEngine.Logic
{
    /// <summary>
    /// The objects of the current scene by name, with the sprites also by role id, the goods
    /// packs by auto id and the pets by id.
    /// </summary>
    public static class ObjectsManager
    {
        /// <summary>
        /// Keyed by Name, so a second object with the same name replaces the first; a null Name
        /// makes Add throw, since Dictionary keys cannot be null.
        /// </summary>
        private static readonly Dictionary<string, IObject> s_Objects = new Dictionary<string, IObject>();
        private static readonly DictionaryView<int, GSprite> s_Sprites = new DictionaryView<int, GSprite>();
        private static readonly DictionaryView<int, GGoodsPack> s_GoodsPacks = new DictionaryView<int, GGoodsPack>();
        private static readonly DictionaryView<ulong, PetSprite> s_Pets = new DictionaryView<ulong, PetSprite>();

        public static void Add(IObject obj)
        {
            if (obj == null)
            {
                return;
            }
            s_Objects[obj.Name] = obj;
            GSprite sprite = obj as GSprite;
            if (sprite != null)
            {
                s_Sprites[sprite.RoleID] = sprite;
            }
            GGoodsPack pack = obj as GGoodsPack;
            if (pack != null)
            {
                s_GoodsPacks[pack.AutoID] = pack;
            }
        }

        public static void Remove(IObject obj)
        {
            if (obj == null)
            {
                return;
            }
            IObject named;
            // Checking identity first stops the removal of an old object from dropping a newer one
            // that reused its name.
            if (s_Objects.TryGetValue(obj.Name, out named) && named == obj)
            {
                s_Objects.Remove(obj.Name);
            }
            GSprite sprite = obj as GSprite;
            GSprite listed;
            if (sprite != null && s_Sprites.TryGetValue(sprite.RoleID, out listed) && listed == sprite)
            {
                s_Sprites.Remove(sprite.RoleID);
            }
            GGoodsPack pack = obj as GGoodsPack;
            // Unlike the other tables, the goods pack entry is removed by AutoID alone, whatever
            // pack now holds that id.
            if (pack != null)
            {
                s_GoodsPacks.Remove(pack.AutoID);
            }
        }

        /// <summary>
        /// Takes the sprite with this role id out of the scene's lists; the caller destroys it.
        /// </summary>
        public static void RemoveSprite(int roleID)
        {
            GSprite sprite;
            if (s_Sprites.TryGetValue(roleID, out sprite))
            {
                // Going through Remove also clears the sprite's name entry, under the same
                // identity checks.
                Remove(sprite);
            }
        }

        public static IObject FindObject(string name)
        {
            IObject foundObject;
            // A null name returns null here instead of reaching TryGetValue, which throws on a
            // null key.
            if (name != null && s_Objects.TryGetValue(name, out foundObject))
            {
                return foundObject;
            }
            return null;
        }

        public static GSprite FindSprite(int roleID)
        {
            GSprite sprite;
            s_Sprites.TryGetValue(roleID, out sprite);
            return sprite;
        }

        /// <summary>
        /// The first sprite of this monster or NPC type (extension id).
        /// </summary>
        public static GSprite FindSpriteByMonsterID(int monsterID)
        {
            // Scans every sprite in turn; when several share the id, the one returned depends on
            // the table's enumeration order. No match gives null.
            foreach (KeyValuePair<int, GSprite> p in s_Sprites)
            {
                if (p.Value != null && p.Value.ExtensionID == monsterID)
                {
                    return p.Value;
                }
            }
            return null;
        }

        public static GGoodsPack FindGoodsPack(int autoID)
        {
            GGoodsPack pack;
            s_GoodsPacks.TryGetValue(autoID, out pack);
            return pack;
        }

        public static void AddPet(PetSprite pet)
        {
            // A pet whose ID is already listed replaces the old entry; pet must not be null.
            s_Pets[pet.ID] = pet;
        }

        public static void RemovePet(PetSprite pet)
        {
            PetSprite listed;
            if (s_Pets.TryGetValue(pet.ID, out listed) && listed == pet)
            {
                s_Pets.Remove(pet.ID);
            }
        }

        public static PetSprite FindPet(ulong id)
        {
            PetSprite pet;
            s_Pets.TryGetValue(id, out pet);
            return pet;
        }

        /// <summary>
        /// The enumerator reads the live table, so adding or removing objects during the walk makes
        /// it throw.
        /// </summary>
        public static Dictionary<string, IObject>.Enumerator GetEnumerator()
        {
            return s_Objects.GetEnumerator();
        }

        public static DictionaryView<int, GSprite>.Enumerator GetSpriteEnumerator()
        {
            return s_Sprites.GetEnumerator();
        }

        /// <summary>
        /// Empties the scene: every object but the leader (whom the scene destroys itself) is
        /// destroyed.
        /// </summary>
        public static void Clear()
        {
            // Values are copied and all tables emptied before any Destroy runs, so the loop never
            // walks a changing table, and a Remove made during Destroy finds nothing. The pet
            // table is left as it is.
            List<IObject> objects = new List<IObject>(s_Objects.Values);
            s_Objects.Clear();
            s_Sprites.Clear();
            s_GoodsPacks.Clear();
            foreach (IObject sceneObject in objects)
            {
                if (!(sceneObject is LeaderSprite))
                {
                    sceneObject.Destroy();
                }
            }
        }
    }
}
