/// <summary>
/// Side values; black (0) and white (1) double as indices into two-element arrays.
/// </summary>
public enum PlayerColor
{
  black,
  white,
  empty
}
