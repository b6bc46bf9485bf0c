using System;

/// <summary>
/// SlotSymbol as bit flags, for SlotsWheelSpin's rigged draws: a mask of several symbols picks one
/// of them. Each symbol is one bit, in SlotSymbol's order, so a single symbol is a power of two
/// (which GetRiggedSymbol tests with log2) and None (0) is no symbol.
/// </summary>
[Flags]
public enum FlagSlotSymbol
{
    None = 0,
    Diamond = 1 << 0,
    Seven = 1 << 1,
    Star = 1 << 2,
    Lemon = 1 << 3,
    Apple = 1 << 4,
    A = 1 << 5,
    K = 1 << 6,
    Q = 1 << 7,
    J = 1 << 8,
    Ten = 1 << 9,
    Bonus = 1 << 10,
    Wild = 1 << 11,
    Scatter = 1 << 12,
    Cumulative = 1 << 13,
    Mega = 1 << 14,
    Major = 1 << 15,
    Minor = 1 << 16
}
