// The project's shared enums: sound ids and the shop's product settings.
public enum SoundId
{
    Background,
    OnClick
}

public enum ItemProductType
{
    Consumable,
    Non_Consumable
}

public enum PurchasingThrough
{
    InappPurchasing,
    IngameRevenuesPurchasing,
    LevelUnlockReward
}

public enum PurchaseBehaviour
{
    DirectlyPurchase,
    ReconfirmBeforePurchase
}

public enum AfterPurchasedUIBehaviour
{
    DisplayUseButton,
    HidePurchasingButton,
    RemoveInapp
}
