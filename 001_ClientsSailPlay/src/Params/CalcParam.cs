using System.Runtime.Serialization;

namespace Clients.SailPlay.Params
{
    /// <summary>
    /// Параметры для расчета продажи.
    /// </summary>
    public enum CalcParam
    {
        /// <summary>
        /// Корзина: номер позиции и продукт.
        /// </summary>
        [EnumMember(Value = "cart")]
        Cart
    }
}
