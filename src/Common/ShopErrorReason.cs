/*
 * Lists six error causes defined by the store server, from initialization failure to unknown.
 */
namespace Common
{
    /// <summary>
    /// ストアサーバー側で定義されているエラーの原因
    /// </summary>
    public enum ShopErrorReason
    {
        INITIALIZE_ERROR,
        PURCHASE_ERROR,
        DUPLICATE_TRANSACTION,
        USER_CANCELLED,
        NO_PURCHASING_PRODUCT_ERROR,
        UNKNOWN
    }
}
