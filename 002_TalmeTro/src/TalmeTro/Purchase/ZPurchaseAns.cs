using JalriNor;

namespace TalmeTro.Purchase {
    /// <summary>
    /// A store answer: its code, and the localization id of the message that tells the player about it.
    /// </summary>
    public class ZPurchaseAns : ZAns {
        readonly ZPurchaseAnsCode _code;
        readonly string _descriptionId;

        public ZPurchaseAns(ZPurchaseAnsCode code, string descriptionId) {
            _code = code;
            _descriptionId = descriptionId;
        }

        public override bool isSuccessful { get { return _code == ZPurchaseAnsCode.Ok; } }

        public ZPurchaseAnsCode code { get { return _code; } }

        public string descriptionId { get { return _descriptionId; } }
    }
}
