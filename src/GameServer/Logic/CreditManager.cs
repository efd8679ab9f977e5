/*
 * Loads credit types from the CreditTypesVO config into a static table keyed by id. It then
 * applies each CreditRelationsVO row to the RelationLevels of the type named by the row's Key.
 * GetCreditType runs this loading lazily the first time it finds the table empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AldaRix.GameEngine;
using AldaRix.Common;

namespace GameServer.Logic
{
    public class CreditManager
    {
        static Dictionary<int, CreditType> CreditTypes = new Dictionary<int, CreditType>();
        
        public static void Initialize()
        {
            // Types must load first, because each relation row is attached to a type found by id.
            LoadCreditTypes();
            LoadCreditRelations();
        }


        static bool LoadCreditTypes()
        {
            DictionaryView<int, CreditTypesVO>.Enumerator enumItem = ConfigVO<CreditTypesVO>.Instance.GetData().GetEnumerator();
            while (enumItem.MoveNext())
            {
                CreditType item = new CreditType(enumItem.Current.Value);
                // Indexer assignment means a later row with a duplicate ID replaces the earlier
                // one.
                CreditTypes[item.ID] = item;
            }
            return true;
        }
        static bool LoadCreditRelations()
        {
            DictionaryView<int, CreditRelationsVO>.Enumerator enumItem = ConfigVO<CreditRelationsVO>.Instance.GetData().GetEnumerator();
            while (enumItem.MoveNext())
            {
                CreditRelationsVO item = enumItem.Current.Value;
                int nTypeId=item.Key;
                CreditType pType = GetCreditType(nTypeId);
                if (pType == null)
                {
                    // Relation rows for unknown types are skipped silently.
                    continue;
                }
                int nID=item.RelationID;
                CreditLevelID nRelationLevel=(CreditLevelID)item.RelationLevel;
                // A row whose RelationID equals the type's own id overwrites the Friend self-entry
                // set by the CreditType constructor.
                pType.RelationLevels[nID] = nRelationLevel;
            }
            return true;
        }

        public static CreditType GetCreditType(int creditID)
        {
            // If the config yields no types, the table stays empty and every call runs Initialize
            // again.
            if(CreditTypes.Count<=0)
            {
                Initialize();
            }
            CreditType pType;
            CreditTypes.TryGetValue(creditID, out pType);
            return pType;
        }
    }
}
