using System.Runtime.Serialization;

namespace Clients.SailPlay.Params
{
    /// <summary>
    /// Параметры для создания покупки.
    /// </summary>
    public enum CreatePurchaseParam
    {
        /// <summary>
        /// Номер заказа.
        /// </summary>
        [EnumMember(Value = "order_num")]
        OrderNum,

        /// <summary>
        /// Корзина: номер позиции и продукт.
        /// </summary>
        [EnumMember(Value = "cart")]
        Cart,

        /// <summary>
        /// Списание баллов.
        /// </summary>
        [EnumMember(Value = "discount_points_writeoff")]
        DiscountPointsWriteoff
    }
}
