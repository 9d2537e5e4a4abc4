namespace Lanvania.Mercury
{
    /// <summary>
    /// The keys (by name) of the monkey AI's context; the suffix tells the type of the value.
    /// </summary>
    public enum MonkeyContextKeys
    {
        Bananas_ListGameObject,
        ChosenBanana_GameObject,
        ChosenHut_GameObject,
        CustomizationOccured_Bool,
        Huts_ListGameObjects,
        InstrumentJustPurchased_Bool,
        Instruments_ListGameObjects,
        IsBeingCustomized_Bool,
        NoItemBeingPlaced_Bool,
        ObjectToFollow_GameObject,
        PositionToFace_Vector3,
        RunToLocation_Vector3,
        RunToOffset_Float,
        SittingDown_Bool,
        TimeToLeave_Bool,
        TimeWarning_Bool,
        TreeToClimb_IClimbable
    }
}
