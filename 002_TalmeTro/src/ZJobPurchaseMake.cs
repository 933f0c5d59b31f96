/*
 * Runs a store purchase for one product as a fiber. After a one-second wait it checks the internet
 * connection and raises a "selected" dispatcher event. It then runs ZPurchaseJobBuyProduct, raises
 * "completed" only on success, and fetches an answer with the buy job's code and description key.
 * Without a connection it answers Error with the check-connection message key. ForceFetch ends the
 * fiber only if the job was begun, and answers with the given code and a forced-end message key.
 */
using System.Collections;
using System.Collections.Generic;
using MELDENEX;
using JalriNor;
using JalriNor.Data;
using JalriNor.Skeleton;
using TalmeTro.Purchase;
using UnityEngine;

class ZJobPurchaseMake : ZPurchaseJobParallel<ZPurchaseAns> {
    readonly bool _isConsumable;
    readonly string _productId;
    readonly PurchaseType _productType;

    public ZJobPurchaseMake(string productId, bool isConsumable,PurchaseType productType) {
        _productId = productId;
        _productType = productType;

        _isConsumable = isConsumable;
    }
    protected override void DoBegin() {
        ZScriptSingleton<JalriNor.Global.ZScheduleManager>.sharedInstance.BeginFiber(CoPurchase, null);
    }

    protected override void DoFetch(ZPurchaseAns ans) {}

    protected override void DoForceFetch(ZPurchaseAnsCode ansCode, out ZPurchaseAns outAns, ref ZIJob restoringQu) {
        if (isBegun) {
            ZScriptSingleton<JalriNor.Global.ZScheduleManager>.sharedInstance.TryEndFiber(CoPurchase);
        }
        outAns = new ZPurchaseAns(ansCode, "alert_view_message_operation_force_ended");
    }

    IEnumerator CoPurchase(object param) {

        yield return new WaitForSeconds(1.0f);
        var jobCheckInternet = new JalriNor.ZJobCheckInternet();
        jobCheckInternet.Begin();
        while(!jobCheckInternet.isFetched) { yield return null; }
        var isInternetConnected = jobCheckInternet.isSuccessful;
        if (isInternetConnected) {
            // The "selected" event is sent only after a connection is confirmed and before the
            // store is asked. With no connection, no event is sent.
            SendFlurryEvent(_productType, _productId, false);

            var purchaseProduct = new ZPurchaseJobBuyProduct(_productId, _isConsumable);
            purchaseProduct.Begin();
            while (!purchaseProduct.isFetched) {
                yield return null;
            }
            if (purchaseProduct.ans.isSuccessful){
                SendFlurryEvent(_productType, _productId, true);
            }
            // The answer copies the buy job's code and descriptionId whether or not it succeeded,
            // so callers can show that key as error text.
            Fetch(new ZPurchaseAns(purchaseProduct.ans.code, purchaseProduct.ans.descriptionId));
        } else {
            Fetch(new ZPurchaseAns(ZPurchaseAnsCode.Error, "alert_view_message_check_connection"));
        }
    }

    /// <summary>
    /// Maps the purchase type and stage to one dispatcher event and passes the product id. complete
    /// false sends the "selected" event and true sends the "completed" one; a type outside the four
    /// cases sends nothing.
    /// </summary>
    void SendFlurryEvent(PurchaseType type, string productId, bool complete) {
        switch (type) {
        case PurchaseType.coin:
            if (!complete) {
                ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventPurchaseCoinsPackSelected(productId);
            } else {
                ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventPurchaseCoinsPackCompleted(productId);
            }
            break;
        case PurchaseType.doubleXp:
            if (!complete) {
                ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventPurchaseDoubleXpSelected(productId);
            } else {
                ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventPurchaseDoubleXpCompleted(productId);
            }
            break;
        case PurchaseType.character:
            if (!complete) {
                ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventPurchaseCharacterSelected(productId);
            } else {
                ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventPurchaseCharacterCompleted(productId);
            }
            break;
            case PurchaseType.resetTrait:
            if (!complete) {
                ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventPurchaseResetTraitSelected(productId);
            } else {
                ZScriptSingleton<ZGDfiEventDispatcher>.sharedInstance.eventPurchaseResetTraitCompleted(productId);
            }
            break;
        }
    }

    /// <summary>
    /// Kind of product, which SendFlurryEvent uses to choose the dispatcher events it raises.
    /// </summary>
    public enum PurchaseType {
        coin,
        doubleXp,
        character,
        resetTrait
    }
}
