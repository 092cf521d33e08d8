/// <summary>
/// Declares plain enums with no explicit values, so each member takes its position from zero, such
/// as DeviceStatus.Off as 0 and Used as 6; inserting or reordering members changes those numbers.
/// </summary>
public enum DeviceStatus {
    Off,
    Initialization,
    LowPower,
    EnoughPower,
    NotReady,
    ReadyToUse,
    Used
}

public enum DirectionType {
    Forward,
    Inside,
    mainCamera
}

public enum ElectricBurstType {
    Small,
    Medium
}

public enum GroundType {
    Deffault,
    Metal
}



public enum HurtType {
    Sting
}

public enum LightningType {
    Direction,
    Strike
}

public enum MoveDirection {
    None,
    toA,
    toB
}

public enum Permissions {
    Granted,
    Denied,
    Overriding,
    offScreen
}
public enum StatusValueType {
    /// <summary>
    /// Being 0, NONE is the value of any field of this type left unassigned.
    /// </summary>
    NONE,
    POSITIVE,
    NEGATIVE
}

public enum TimeStatus {
    None,
    Start,
    Middle,
    End
}
