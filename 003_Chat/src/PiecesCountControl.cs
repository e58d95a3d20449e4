using UnityEngine;

public class PiecesCountControl : MonoBehaviour
{
    /// <summary>
    /// Counts indexed [player][piece type] by the enum hash codes, so both enums must map to 0 and
    /// 1 or the two-element arrays are overrun.
    /// </summary>
    public struct Info {
        private int[][] counters;
        /// <summary>
        /// A default Info has null counters, so Get would throw; always construct it through this
        /// constructor.
        /// </summary>
        public Info(int simpleWhitePieces, int kingWhitePieces, int simpleBlackPieces, int kingBlackPieces) {
            counters = new int[][] { new int[2], new int[2] };
            counters[PlayerColor.White.GetHashCode()][GamePieceType.Simple.GetHashCode()] = simpleWhitePieces;
            counters[PlayerColor.White.GetHashCode()][GamePieceType.King.GetHashCode()] = kingWhitePieces;
            counters[PlayerColor.Black.GetHashCode()][GamePieceType.Simple.GetHashCode()] = simpleBlackPieces;
            counters[PlayerColor.Black.GetHashCode()][GamePieceType.King.GetHashCode()] = kingBlackPieces;
        }
        public int Get(PlayerColor player, GamePieceType pieceType) {
            return counters[player.GetHashCode()][pieceType.GetHashCode()];
        }
    }

    public PlayerColor player;
    public GamePieceType pieceType;

    public void UpdateCounter(Info info) {
        this.GetComponent<GUIText>().text = info.Get(player, pieceType).ToString();
    }
}
