/// <summary>
/// Maps the current mouse position onto a grid of puzzle pieces and returns the piece under it, or
/// null. setPeaceObj must be called first to supply the camera and the grid, which is indexed as
/// aryPeace[row][column]. Both lookup methods convert the pointer from screen pixels to the
/// puzzle's design resolution, test it against the board rectangle and then index the grid. While
/// the tutorial filter is shown, only pieces flagged bTargetDrow can be returned.
/// </summary>
public class ActCheckMouseOver : CheckMouseOver {
    private System.Collections.Generic.List<System.Collections.Generic.List<PeaceObj>> aryPeace;
    private UnityEngine.Camera cmera;
    public ActCheckMouseOver() {
    }
    private void Awake() {
    }
    /// <summary>
    /// Keeps references to the caller's camera and lists, not copies, so later changes to those
    /// lists are seen by the lookups.
    /// </summary>
    public void setPeaceObj(UnityEngine.Camera cme, System.Collections.Generic.List<System.Collections.Generic.List<PeaceObj>> aryPeace, float nAllPeaceWidth, float nAllPeaceHeigth) {
        this.aryPeace = aryPeace;
        cmera = cme;
    }
    public PeaceObj checkObjectPeaceFirst() {
        // Viewport coordinates run from 0 to 1 starting at the bottom-left, so scaling by
        // DISPLAY_WIDTH and DISPLAY_HEIGH gives design-resolution units whatever the real screen
        // size.
        UnityEngine.Vector2 viewPos = (UnityEngine.Vector2)cmera.ScreenToViewportPoint(UnityEngine.Input.mousePosition);
        UnityEngine.Vector2 screenPos = new UnityEngine.Vector2(viewPos.x * PuzzleData.DISPLAY_WIDTH, viewPos.y * PuzzleData.DISPLAY_HEIGH);
        screenPos.y -= PuzzleData.SHIFT_SPACE_HEIGHT;
        PeaceObj result = null;
        // The comparisons are strict, so a pointer exactly on the board edge returns null.
        if (screenPos.x > PuzzleData.SHIFT_BLANK_WIDTH_LEFT && screenPos.x < PuzzleData.DISPLAY_WIDTH - PuzzleData.SHIFT_BLANK_WIDTH_RIGHT && screenPos.y > PuzzleData.SHIFT_BLANK_HEIGH_ANDER && screenPos.y < PuzzleData.SHIFT_PIECE_ALL_HEIGH + PuzzleData.SHIFT_BLANK_HEIGH_ANDER) {
            int column = (int)System.Math.Floor((double)((screenPos.x - PuzzleData.SHIFT_BLANK_WIDTH_LEFT) / PuzzleData.SHIFT_PIESE_SIZE_X));
            // Rows count down from the top: the height above the board bottom, measured in piece
            // units, is subtracted from PIECE_HEIGH_NUM. A point half a piece above the bottom
            // gives floor(PIECE_HEIGH_NUM - 0.5), which is the last row.
            int row = (int)System.Math.Floor((double)(-((screenPos.y - PuzzleData.SHIFT_BLANK_HEIGH_ANDER) / PuzzleData.SHIFT_PIESE_SIZE_Y - PuzzleData.PIECE_HEIGH_NUM)));
            if (!Singleton<TutorialWindow>.getInstance().checkShowFilter()) {
                result = aryPeace[row][column];
            } else if (aryPeace[row][column].bTargetDrow) {
                result = aryPeace[row][column];
            }
        }
        return result;
    }
    public PeaceObj checkObjectPeace() {
        UnityEngine.Vector2 viewPos = (UnityEngine.Vector2)cmera.ScreenToViewportPoint(UnityEngine.Input.mousePosition);
        UnityEngine.Vector2 screenPos = new UnityEngine.Vector2(viewPos.x * PuzzleData.DISPLAY_WIDTH, viewPos.y * PuzzleData.DISPLAY_HEIGH);
        screenPos.y -= PuzzleData.SHIFT_SPACE_HEIGHT;
        PeaceObj result = null;
        if (screenPos.x > PuzzleData.SHIFT_BLANK_WIDTH_LEFT && screenPos.x < PuzzleData.DISPLAY_WIDTH - PuzzleData.SHIFT_BLANK_WIDTH_RIGHT && screenPos.y > PuzzleData.SHIFT_BLANK_HEIGH_ANDER && screenPos.y < PuzzleData.SHIFT_PIECE_ALL_HEIGH + PuzzleData.SHIFT_BLANK_HEIGH_ANDER) {
            // Accepts the pointer only inside a circle of radius PIESE_SIZE/2 around the cell
            // centre, so cell corners select nothing. With a size of 100, an offset of (10, 10)
            // lies about 56.6 from the centre (50, 50) and is rejected.
            int offsetX = (int)System.Math.Floor((double)((screenPos.x - PuzzleData.BLANK_WIDTH_LEFT) % PuzzleData.PIESE_SIZE));
            int offsetY = (int)((screenPos.y - PuzzleData.BLANK_HEIGH_ANDER) % PuzzleData.PIESE_SIZE);
            int distX = System.Math.Abs(offsetX - (int)PuzzleData.PIESE_SIZE / 2);
            int distY = System.Math.Abs(offsetY - (int)PuzzleData.PIESE_SIZE / 2);
            double distance = System.Math.Sqrt((double)(distX * distX + distY * distY));
            if (PuzzleData.PIESE_SIZE / 2f >= distance) {
                // The cell index uses the SHIFT_ constants, while the circle test above uses
                // BLANK_WIDTH_LEFT, BLANK_HEIGH_ANDER and PIESE_SIZE.
                int column = (int)System.Math.Floor((double)((screenPos.x - PuzzleData.SHIFT_BLANK_WIDTH_LEFT) / PuzzleData.SHIFT_PIESE_SIZE_X));
                int row = (int)System.Math.Floor((double)(-((screenPos.y - PuzzleData.SHIFT_BLANK_HEIGH_ANDER) / PuzzleData.SHIFT_PIESE_SIZE_Y - PuzzleData.PIECE_HEIGH_NUM)));
                if (!Singleton<TutorialWindow>.getInstance().checkShowFilter()) {
                    result = aryPeace[row][column];
                } else if (aryPeace[row][column].bTargetDrow) {
                    result = aryPeace[row][column];
                }
            }
        }
        return result;
    }
}
