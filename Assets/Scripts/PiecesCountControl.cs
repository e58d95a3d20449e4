/*
 * Shows one count, chosen by player and piece type, from an Info snapshot in this object's
 * GUIText.
 */
using UnityEngine;

public class PiecesCountControl : MonoBehaviour
{
    /// <summary>
    /// Counts are indexed by the enums' underlying values through GetHashCode, so each value used
    /// must be 0 or 1; a default Info has no array, and Get on it throws.
    /// </summary>
    public struct Info {
        private int[][] counters;
        public Info(int simpleWhitePieces, int kingWhitePieces, int simpleBlackPieces, int kingBlackPieces) {
            counters = new int[][] { new int[2], new int[2] };
            counters[PlayerColor.white.GetHashCode()][GamePieceType.simplePiece.GetHashCode()] = simpleWhitePieces;
            counters[PlayerColor.white.GetHashCode()][GamePieceType.kingPiece.GetHashCode()] = kingWhitePieces;
            counters[PlayerColor.black.GetHashCode()][GamePieceType.simplePiece.GetHashCode()] = simpleBlackPieces;
            counters[PlayerColor.black.GetHashCode()][GamePieceType.kingPiece.GetHashCode()] = kingBlackPieces;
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
