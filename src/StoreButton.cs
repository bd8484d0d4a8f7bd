/*
 * Base for store buttons. On Start it looks up its StoreItem by store_item_id, unless the id is 0,
 * and then calls the OnStart hook. Buy passes the item's Android purchase code, a count chosen
 * from the item id, and OnBuyProduct as the completion callback to BillingManager.PurchaseItem.
 * Subclasses override OnStart, UpdateStoreButton and OnBuyProduct.
 */
using BillingBridge;
using UnityEngine;
public class StoreButton : MonoBehaviour
{
        public StoreItem storeItem;
        /// <summary>
        /// 0 means no item, so Start skips the lookup and Buy only logs.
        /// </summary>
        public int store_item_id = 1;

        protected void Start()
        {
                if (store_item_id != 0) {
                        storeItem = DataManager.instance.storeDataManager.GetData(store_item_id);
                }
                OnStart();
        }

        public virtual void UpdateStoreButton()
        {
        }

        public virtual void OnStart()
        {

        }

        public void Buy()
        {
                if (store_item_id == 0) {
                        EFDebug.Log("Not Setting Store Item ID");
                        return;
                }
                string purcahse_key = storeItem.android_code;
                int item_count = 0;
                // The count is chosen by the looked-up item's id: id 15 gives 2200, ids 6, 13 and
                // 14 give 1100, and any id not listed keeps 0.
                switch (storeItem.store_item_id) {
                        case 6: // 첫 상점 구매
                                item_count = 1100;
                                break;
                        case 7: // 프로모션 1
                                item_count = 5500;
                                break;
                        case 8: // 프로모션 2
                                item_count = 11000;
                                break;
                        case 9: // 프로모션 3
                                item_count = 33000;
                                break;
                        case 10: // 프로모션 4
                                item_count = 55000;
                                break;
                        case 13: // 얼음 구매 
                                item_count = 1100;
                                break;
                        case 14:    // 복어 구매
                                item_count = 1100;
                                break;
                        case 15: // 조개 구매
                                item_count = 2200;
                                break;
                }

                // The purchase uses the button's own id, while the count came from the StoreItem's
                // id.
                BillingManager.PurchaseItem(store_item_id, item_count, purcahse_key, OnBuyProduct);
        }

        public virtual void OnBuyProduct()
        {
        }
}
