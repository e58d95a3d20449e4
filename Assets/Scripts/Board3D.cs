public class Board3D {

    private GamePiece[][][] board3d; 

    public Board3D(GamePiece[][][] board3d) {
    this.board3d = board3d;
    }

    /// <summary>
    /// Empty cells are null and read as empty. Out-of-range indexes throw.
    /// </summary>
    public PlayerColor Get(int m, int n, int h) {
        if (board3d[m][n][h] == null) {
            return PlayerColor.empty;
        } else {
            return board3d[m][n][h].GetColor();
        }
    }
}
