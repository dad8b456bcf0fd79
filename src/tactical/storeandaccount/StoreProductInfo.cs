/*
 * Holds the store catalog set up in the Inspector, with one array of descriptions per product kind
 * and each entry keyed by its Id. Awake publishes the component as the static Instance and builds
 * the list of all ids. StoreInterface.GetProducts registers that list with the store, so this
 * Awake has to run before any product request. GetProductDesc maps an id back to its description.
 */
using System.Collections.Generic;
using tactical.gamemode;
using UnityEngine;

namespace tactical.storeandaccount
{
    public class StoreProductInfo : MonoBehaviour
    {
        /// <summary>
        /// softBoostType and amount are parallel arrays: amount[i] belongs to softBoostType[i].
        /// </summary>
        [System.Serializable]
        public class PackSoftBoostCollection
        {
            public StoreProductType[] softBoostType;
            public int[] amount;
        }

        /// <summary>
        /// Common base type, so GetProductDesc can return any kind of description through one type.
        /// </summary>
        [System.Serializable]
        public class BaseProductDesc
        {
        }

        [System.Serializable]
        public class CashProductDesc : BaseProductDesc
        {
            /// <summary>
            /// Defaults such as "Not set", -1 and "X" mark values that were not configured. Name,
            /// Price and Currency are hidden from the Inspector, so they keep these defaults unless
            /// code assigns them.
            /// </summary>
            public string Id = "Not set";
            [HideInInspector] public string Name = "Not set";
            [HideInInspector] public float Price = -1f;
            [HideInInspector] public string Currency = "X";
            public int Amount = -1;
            public StoreProductType ProductType;
            public int Availability = -1;
            public int StorePriority = -1;


            public Sprite image;
            public Sprite imageEffect;
        }

        [System.Serializable]

        public class GoldProductDesc : BaseProductDesc
        {
            public string Id = "Not set";
            [HideInInspector] public string Name = "Not set";
            [HideInInspector] public float Price = -1f;
            [HideInInspector] public string Currency = "X";
            public int Amount = -1;
            public StoreProductType ProductType;
            public int Availability = -1;
            public int StorePriority = -1;

            public Sprite image;
            public Sprite maskEffectImage;
        }

        [System.Serializable]
        public class PackProductDesc : BaseProductDesc
        {
            public string Id = "Not set";
            [HideInInspector] public string Name = "Not set";
            [HideInInspector] public float Price = -1f;
            [HideInInspector] public string Currency = "X";
            public StoreProductType ProductType;
            public int CashAmount;
            public int GoldAmount;
            public int DiamondAmount;
            public int techPointsToAdd;
            public string WeaponName = string.Empty;
            public string WeaponVisualName = string.Empty;
            public PackSoftBoostCollection SoftBoosts;
            public int Availability = -1;
            public int StorePriority = -1;

            public Sprite image;
            public Sprite weaponImage;
        }

        [System.Serializable]
        public class SoftBoostProductDesc : BaseProductDesc
        {
            public string Id = "Not set";
            [HideInInspector] public string Name = "Not set";
            [HideInInspector] public string Description = "Not set";
            [HideInInspector] public string Currency = "X";
            public float Price = -1f;
            public int Amount = -1;
            public StoreProductType ProductType;
            public int Availability = -1;
            public int StorePriority = -1;

            public Sprite image;
            public GameObject mesh;
        }

        [System.Serializable]
        public class PinchPointProductDesc : BaseProductDesc
        {
            public string Id = "Not set";
            [HideInInspector] public string Name = "Not set";
            [HideInInspector] public float Price = -1f;
            [HideInInspector] public string Currency = "X";
            public int Amount = -1;
            public StoreProductType ProductType;
            public int Availability = -1;
            public int StorePriority = -1;

            public Sprite image;
        }

        [System.Serializable]
        public class WeaponProductDesc : BaseProductDesc
        {
            public string Id = "Not set";
            /// <summary>
            /// Weapon entries carry only an id and a kind, preset to PRODUCT_WEAPON.
            /// </summary>
            public StoreProductType ProductType = StoreProductType.PRODUCT_WEAPON;
        }


        #region Singleton

        /// <summary>
        /// Null until some StoreProductInfo has run Awake; if several exist, the last one to wake
        /// is returned.
        /// </summary>
        public static StoreProductInfo Instance { get { return instance; } }

        static StoreProductInfo instance = null;

        void Awake()
        {
            instance = this;
            allProductIdsList = GetAllProductIds();
        }

        #endregion

        [SerializeField] CashProductDesc[] cashProductArray;
        [SerializeField] GoldProductDesc[] goldProductArray;
        [SerializeField] PackProductDesc[] packProductArray;
        [SerializeField] SoftBoostProductDesc[] softBoostProductArray;
        [SerializeField] PinchPointProductDesc[] pinchPointProductArray;
        [SerializeField] WeaponProductDesc[] weaponProductArray;




        List<string> allProductIdsList;


        public SoftBoostProductDesc[] SoftBoostProductArray
        {
            get { return softBoostProductArray; }
            set { softBoostProductArray = value; }
        }

        /// <summary>
        /// Built once in Awake; later changes to the arrays, including through
        /// SoftBoostProductArray, do not appear here.
        /// </summary>
        public List<string> AllProductIdsList
        {
            get { return allProductIdsList; }
        }

        /// <summary>
        /// Ids are gathered in the order cash, gold, pack, soft boost, pinch point, weapon;
        /// duplicate ids are kept as they are.
        /// </summary>
        List<string> GetAllProductIds()
        {
            List<string> res = new List<string>();

            for (int index = 0; index < cashProductArray.Length; ++index)
                res.Add(cashProductArray[index].Id);

            for (int index = 0; index < goldProductArray.Length; ++index)
                res.Add(goldProductArray[index].Id);

            for (int index = 0; index < packProductArray.Length; ++index)
                res.Add(packProductArray[index].Id);

            for (int index = 0; index < softBoostProductArray.Length; ++index)
                res.Add(softBoostProductArray[index].Id);

            for (int index = 0; index < pinchPointProductArray.Length; ++index)
                res.Add(pinchPointProductArray[index].Id);

            for (int index = 0; index < weaponProductArray.Length; ++index)
                res.Add(weaponProductArray[index].Id);

            return res;

        }

        /// <summary>
        /// Searches the arrays in the order cash, gold, pack, soft boost, pinch point and returns
        /// the first entry whose Id matches exactly. The weapon array is not searched, so a weapon
        /// id, like an unknown one, is logged and gives null.
        /// </summary>
        public BaseProductDesc GetProductDesc(string productId)
        {
            // Cash
            for (int i = 0; i < cashProductArray.Length; ++i)
            {
                CashProductDesc p = cashProductArray[i];
                if (p.Id == productId)
                    return p;
            }

            // Gold
            for (int i = 0; i < goldProductArray.Length; ++i)
            {
                GoldProductDesc p = goldProductArray[i];
                if (p.Id == productId)
                    return p;
            }

            // Packs
            for (int i = 0; i < packProductArray.Length; ++i)
            {
                PackProductDesc p = packProductArray[i];
                if (p.Id == productId)
                    return p;
            }

            // SoftBoosts
            for (int i = 0; i < softBoostProductArray.Length; ++i)
            {
                SoftBoostProductDesc p = softBoostProductArray[i];
                if (p.Id == productId)
                    return p;
            }

            // PinchPoints
            for (int i = 0; i < pinchPointProductArray.Length; ++i)
            {
                PinchPointProductDesc p = pinchPointProductArray[i];
                if (p.Id == productId)
                    return p;
            }

            Debug.Log("Product with id: '" + productId + "' wasn't found");
            return null;
        }
    }
}
