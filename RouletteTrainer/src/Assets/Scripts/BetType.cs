/// <summary>
/// Lists the kinds of roulette bet, from single numbers to even-money sides.
/// </summary>
public enum BetType
{
    Straight,
    Split,
    Basket,
    Street,    // row
    Corner,
    TopLine,
    Line,       // line
    Column,
    Dozen,
    Odd,
    Even,
    Red,
    Black,
    Low,
    High
}
