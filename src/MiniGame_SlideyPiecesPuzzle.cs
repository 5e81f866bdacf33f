/*
 * Runs a sliding-tile puzzle on a 3×3 or 4×4 UI grid built from the ordered sprite list.
 * Directional input moves a selector, and a hold input slides the selected piece into the blank.
 * Start hides the characters and HUD, builds a shuffled but solvable board, then waits for the
 * interact input to set paused before the game goes active. Slots are found in _GridDictionary by
 * 1-based "X,Y" keys. Each slot keeps its position while the image and the solved coordinates
 * travel with the piece, and only the blank's neighbours are movable.
 */
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.InputSystem;

public class MiniGame_SlideyPiecesPuzzle : BaseMinigame
{

    /// <summary>
    /// Sprite index k is solved at column k % N + 1, row k / N + 1; only 16 or 9 sprites are
    /// accepted, and the last sprite is never shown because its cell becomes the blank.
    /// </summary>
    [Header("Make sure the sprites are added in, in the CORRECT order")]
    [SerializeField] List<Sprite> _GridImages = new List<Sprite>();

    [SerializeField] MinigameEndscreenControl ArcadeEndscreen;

    [SerializeField] GameObject _GridTilePrefab;

    [SerializeField] List<GridTile> _GridTiles = new List<GridTile>();
    /// <summary>
    /// Slot key "X,Y" (column then row, from 1) to slot; CreateTile fills it once, and keys never
    /// change because slots do not move.
    /// </summary>
    Dictionary<string, GridTile> _GridDictionary = new Dictionary<string, GridTile>();
    Dictionary<int, Sprite> _SpriteDictionary = new Dictionary<int, Sprite>();

    [SerializeField] RectTransform _TileSelector;
    [SerializeField] RectTransform _GridParent;
    GridLayoutGroup _GridParent_LG;

    [SerializeField] CanvasGroup _FooterUI;
    [SerializeField] CanvasGroup GameOverUI;
    [SerializeField] TMP_Text _GameOverText;
    [SerializeField] MixedAudioPlayer winSound;

    [Space] [SerializeField] UnityEvent _TileHover_Event;
    [Space] [SerializeField] UnityEvent _SlidePiece_Event;
    [Space] [SerializeField] UnityEvent _GameSuccess_Event;

    [SerializeField] int _GridSize; // 4 or 3
    [SerializeField] float _Image_W_H;
    [SerializeField] XYCoords _SelectorCoordinates;
    /// <summary>
    /// A separate object from the blank's dictionary entry that tracks where the blank is now; it
    /// holds the blank image's RectTransform, which is handed to whichever slot becomes empty.
    /// </summary>
    [SerializeField] GridTile _EmptyTile;

    /// <summary>
    /// notActive before the start input and while a slide plays, paused during the lead-in, active
    /// while input is accepted.
    /// </summary>
    [SerializeField] GameState _CurrentGameState = GameState.notActive;
    [SerializeField] GameObject _StopMusic;

    [SerializeField] [TextArea] string _GameOver_SuccessMessage;
    [SerializeField] MiniGame_SlideyTimer timerRef;
    [SerializeField] GameObject highscoreTimerRef;

    /// <summary>
    /// One grid slot: tileRoot is the fixed cell, tile is the image now inside it, and tileLocation
    /// holds the slot's position plus the solved position of the piece it holds.
    /// </summary>
    [System.Serializable] class GridTile
    {
        public RectTransform tileRoot;
        public RectTransform tile;
        public Sprite tileSprite;
        public XYCoords tileLocation;
        public bool movable;
        public bool isEmptyTile;
        public bool correctPosition;
        public int spriteID;


        public GridTile(RectTransform tileRoot, RectTransform tile, Sprite tileSprite, bool movable, bool isEmptyTile, bool correctPosition)
        {
            this.tileRoot = tileRoot;
            this.tile = tile;
            this.tileSprite = tileSprite;
            this.movable = movable;
            this.isEmptyTile = isEmptyTile;
            this.correctPosition = correctPosition;
        }
        
        /// <summary>
        /// Rebuilds the slot's key and whether its piece is home; it has to run after X, Y or the
        /// solved coordinates change.
        /// </summary>
        public void UpdateCoordinates()
        {
            correctPosition = tileLocation.UpdateCords();
        }
    }

    /// <summary>
    /// A value type, so assignments and parameters copy it; North, South, East and West cache the
    /// neighbour keys from UpdateAdjacentTileCoords.
    /// </summary>
    [System.Serializable]
    struct XYCoords
    {
        public int X;
        public int Y;
        public int CorrectX;
        public int CorrectY;
        public string Coords;
        public string North;
        public string South;
        public string East;
        public string West;

        public bool UpdateCords()
        {
            Coords = X.ToString() + "," + Y.ToString();
            if((X == CorrectX) && (Y == CorrectY))
            {
                return true;
            }
            return false;
        }

        public void UpdateAdjacentTileCoords(MiniGame_SlideyPiecesPuzzle Puzzle = null, bool IsEmptyTile = false)
        {
            // Keys can fall off the grid, such as "0,1"; SetTileMovableStatus ignores any key that
            // is not in the dictionary.
            North = X.ToString() + "," + (Y-1).ToString();
            South = X.ToString() + "," + (Y+1).ToString();
            East = (X-1).ToString() + "," + Y.ToString();
            West = (X+1).ToString() + "," + Y.ToString();

            if(IsEmptyTile && Puzzle)
            {
                Puzzle.SetTileMovableStatus(North, true);
                Puzzle.SetTileMovableStatus(South, true);
                Puzzle.SetTileMovableStatus(East, true);
                Puzzle.SetTileMovableStatus(West, true);
            }
        }

        /// <summary>
        /// Clears the neighbour keys cached by the last UpdateAdjacentTileCoords call, so it has to
        /// run before the position changes; Puzzle has to be non-null here.
        /// </summary>
        public void SetLocalTilesUnmovable(MiniGame_SlideyPiecesPuzzle Puzzle = null)
        {
            Puzzle.SetTileMovableStatus(North, false);
            Puzzle.SetTileMovableStatus(South, false);
            Puzzle.SetTileMovableStatus(East, false);
            Puzzle.SetTileMovableStatus(West, false);
        }
    }

    enum GameState
    {
        notActive,
        active,
        paused,
        success,
    }

    XYCoords _TempCoords;
    XYCoords _MoveAttempt;

    public override int Priority => 9000;

    public override bool DefaultInputConsumption => true;

    IEnumerator Start()
    {
        // Stops the room music by destroying the GameObject of its playing source, if one exists.
        if(SingletonMB<BonnieController>.Instance && SingletonMB<BonnieController>.Instance.GetSpringBonnie.sameRoomMusic.mixedAudio.PlayingSource != null)
            Destroy(SingletonMB<BonnieController>.Instance.GetSpringBonnie.sameRoomMusic.mixedAudio.PlayingSource.gameObject);

        if (SingletonMB<LocationManager>.Instance)
        {
            EVENT_IDENTIFIER = "Arcade/SlideyPiecePuzzle";
        }
        
        if(SingletonMB<GameManager>.Instance)
        {

            if(SingletonMB<BonnieController>.Instance)
            {
                SingletonMB<BonnieController>.Instance.DisableAI();
            }
            SingletonMB<GameManager>.Instance.Oswald.gameObject.SetActive(false);
            SingletonMB<GameManager>.Instance.SpringBonnie.gameObject.SetActive(false);

            SingletonMB<GameManager>.Instance.DisableHUD();
        }

        yield return new WaitForEndOfFrame();

        _GridParent_LG = _GridParent.GetComponent<GridLayoutGroup>();

        if(_GridImages.Count == 16)
        {
            _GridSize = 4;

            _GridParent.SetWidth(256);
            _GridParent.SetHeight(256);
            _GridParent_LG.cellSize = new Vector2(64, 64);
            

        }else if(_GridImages.Count == 9)
        {
            _GridSize = 3;

            _GridParent.SetWidth(300);
            _GridParent.SetHeight(300);
            _GridParent_LG.cellSize = new Vector2(100, 100);

           
        }
        else
        {
            Debug.LogError("Amount of added sprites is incorrect, make sure it's either 16 or 9");
            // Any other sprite count ends setup here, so no board is built and nothing ever sets
            // the active state.
            yield break;
        }

        for(int i = 0; i < _GridImages.Count; i++)
        {
            _SpriteDictionary.Add(i, _GridImages[i]);
        }

        SetUpGrid();

        
        // (1,1) is the first cell created and is never the blank at start, because SetUpGrid puts
        // the blank at (N,N).
        _SelectorCoordinates.X = 1;
        _SelectorCoordinates.Y = 1;
        _SelectorCoordinates.UpdateCords();

        MoveSelector(_SelectorCoordinates);

        _TileSelector.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        allowEarlyExit = true;

        // OnInteractInput sets paused; half a second later the board accepts move and slide input.
        yield return new WaitUntil(() => _CurrentGameState == GameState.paused);

        yield return new WaitForSeconds(0.5f);

        _CurrentGameState = GameState.active;
    }

    void SetUpGrid()
    {
        int _X = 1;
        int _Y = 1;

        int _LastIndex = _GridSize * _GridSize;

        // Every tile index but the blank's is shuffled: 8 for a 3×3 grid, 15 for a 4×4 one.
        int[] start = Enumerable.Range(0, _LastIndex - 1).ToArray();

        // Each pass swaps every position with a random one (the int Random.Range upper bound is
        // exclusive), and the shuffle repeats until the order has even parity.
        do
        {
            for (int i = 0; i < start.Length; i++)
            {
                int r = start[i];
                int x = Random.Range(0, start.Length);
                int temp = start[x];
                start[x] = r;
                start[i] = temp;
            }
        } while (!isSolvable(start));


        // Fills row by row: X runs from 1 to N, then wraps to 1 with Y increased; for N = 3 the
        // loop ends with X 3, Y 3.
        for (int i = 0; i < start.Length; i++)
        {
            if(_X > _GridSize)
            {
                _X = 1;
                _Y++;
            }

            var m = _SpriteDictionary.ElementAt(start[i]);

            // With N = 4, piece index 6 gives a solved cell of (3, 2).
            int _CorrectX = m.Key % _GridSize;
            int _CorrectY = m.Key / _GridSize;

            CreateTile(_X, _Y, _SpriteDictionary[m.Key], _CorrectX + 1, _CorrectY + 1, m.Key);
            
            _X++;
        }

        // The blank takes the last index N² − 1, whose solved cell is (N, N), and also the cell
        // left after the loop, which is (N, N), so it starts at home.
        int lastCorrectX = (_LastIndex-1) % _GridSize;
        int lastCorrectY = (_LastIndex-1) / _GridSize;
        CreateTile(_X, _Y, null, lastCorrectX + 1, lastCorrectY + 1, _LastIndex - 1);
    }
    
    /// <summary>
    /// With the blank fixed in its solved corner, an arrangement can be solved only if the other
    /// tiles form an even permutation; this holds for both 3×3 and 4×4 grids.
    /// </summary>
    bool isSolvable(int[] proposedOrder)
    {
        // Counts pairs i < j with tiles[i] > tiles[j]; [1, 0, 2] has one inversion, so it is odd
        // and gets reshuffled.
        int getInversions(int[] tiles)
        {
            int inversions = 0;
            for (int i = 0; i < tiles.Length; i++)
            {
                int currentInversions = 0;
                for (int j = i + 1; j < tiles.Length; j++)
                {
                    if (tiles[i] > tiles[j])
                    {
                        currentInversions++;
                    }
                }
                inversions += currentInversions;
            }
            return inversions;
        }
 
        // Check if the number of inversions is even
       return getInversions(proposedOrder) % 2 == 0;
    }
    
    void CreateTile(int X, int Y, Sprite Image, int CorrectX, int CorrectY, int spriteID)
    {
        // The prefab root is the fixed cell, and its first child holds the Image that moves
        // between cells.
        Image createdTile = Instantiate(_GridTilePrefab, _GridParent).transform.GetChild(0).GetComponent<Image>();
        GridTile newTile = new GridTile(createdTile.transform.parent.GetComponent<RectTransform>(), createdTile.transform.GetComponent<RectTransform>(), Image, false, false, false);

        newTile.tileLocation.CorrectX = CorrectX;
        newTile.tileLocation.CorrectY = CorrectY;

        newTile.spriteID = spriteID;

        createdTile.sprite = Image;


        if (Image != null)
        {
            
            newTile.tileLocation.X = X;
            newTile.tileLocation.Y = Y;
            newTile.UpdateCoordinates();

            

        }else 
        {
            newTile.tileLocation.X = X;
            newTile.tileLocation.Y = Y;
            newTile.isEmptyTile = true;
            newTile.UpdateCoordinates();

            // Marks the blank's neighbours movable; this works because the blank is created last,
            // after every other slot is in the dictionary.
            newTile.tileLocation.UpdateAdjacentTileCoords(this, true);


            createdTile.color = new Color(0, 0, 0, 0);



            _EmptyTile = new GridTile(newTile.tileRoot, newTile.tile, null, true, false, false);
            // Copies the struct, so later changes to _EmptyTile.tileLocation do not reach the
            // dictionary entry.
            _EmptyTile.tileLocation = newTile.tileLocation;

        }

        _GridTiles.Add(newTile);
        _GridDictionary.Add(newTile.tileLocation.Coords, newTile);
    }

   IEnumerator MoveSelectedTile(string Coords, string EmptyCoords)
    {
        // Blocks move and slide input until the slide and the success check finish.
        _CurrentGameState = GameState.notActive;

        // The blank image snaps into the selected cell. The piece is reparented with its world
        // position kept and then tweened to its new cell's centre over 0.1 s.
        _GridDictionary[EmptyCoords].tile.SetParent(_GridDictionary[Coords].tileRoot);
        _GridDictionary[EmptyCoords].tile.anchoredPosition = Vector2.zero;


        _GridDictionary[Coords].tile.SetParent(_GridDictionary[EmptyCoords].tileRoot);

        
        LeanTween.moveLocal(_GridDictionary[Coords].tile.gameObject, Vector3.zero, 0.1f);

        _GridDictionary[EmptyCoords].isEmptyTile = false;
        _GridDictionary[EmptyCoords].tile = _GridDictionary[Coords].tile;

        _TempCoords = _GridDictionary[EmptyCoords].tileLocation;

        // Solved coordinates move with the piece, so each slot now carries the target of what it
        // holds.
        _GridDictionary[EmptyCoords].tileLocation.CorrectX = _GridDictionary[Coords].tileLocation.CorrectX;
        _GridDictionary[EmptyCoords].tileLocation.CorrectY = _GridDictionary[Coords].tileLocation.CorrectY;

        _GridDictionary[Coords].tileLocation.CorrectX = _TempCoords.CorrectX;
        _GridDictionary[Coords].tileLocation.CorrectY = _TempCoords.CorrectY;

        _GridDictionary[Coords].isEmptyTile = true;
        _GridDictionary[Coords].tile = _EmptyTile.tile;

        _GridDictionary[EmptyCoords].UpdateCoordinates();
        _GridDictionary[Coords].UpdateCoordinates();

        _SlidePiece_Event?.Invoke();

        // The cleared cell becomes the blank's position: its old neighbours lose movable and its
        // new neighbours gain it.
        MoveEmptyTile(Coords);

        MoveSelector(_GridDictionary[EmptyCoords].tileLocation);

        yield return new WaitForSeconds(0.15f);

        if(CheckSuccessState())
        {
            
            _GameSuccess_Event?.Invoke();
            _StopMusic.SetActive(true);
            _CurrentGameState = GameState.success;
            timerRef.StopTimer();
            // After a two-second pause the message, sound and a one-second canvas fade play, and
            // 2.5 s later the timer records the win and EndState runs.
            yield return new WaitForSeconds(2);
            _GameOverText.text = _GameOver_SuccessMessage;
            winSound.PlayAudio();
            LeanTween.alphaCanvas(GameOverUI, 1f, 1f);
            yield return new WaitForSeconds(2.5f);
            ActiveMinigameSuccess = true;
            timerRef.StopTimer(true);
            EndState();
            Debug.LogError("Success You Win!");
        }
        else
        {
            _CurrentGameState = GameState.active;
            Debug.LogError("Puzzle still not correct!");
        }
    }

    void MoveEmptyTile(string Coords)
    {
        // Has to run before the coordinates change, because it clears the neighbour keys cached
        // for the old position.
        _EmptyTile.tileLocation.SetLocalTilesUnmovable(this);

        // Reads the single digits at index 0 and 2 of "X,Y", which is enough for grids up to 9;
        // "2,3" gives X 2, Y 3.
        _EmptyTile.tileLocation.X = (int)char.GetNumericValue(Coords[0]);
        _EmptyTile.tileLocation.Y = (int)char.GetNumericValue(Coords[2]);

        _EmptyTile.isEmptyTile = true;
        _EmptyTile.UpdateCoordinates();

        // The piece that just moved now sits next to the blank, so it becomes movable and the
        // slide can be undone.
        _EmptyTile.tileLocation.UpdateAdjacentTileCoords(this, true);
    }

    /// <summary>
    /// Coordinates is a copy, so shifting it here leaves the caller's value alone. A target off the
    /// grid returns false. A blank target is refused when no direction is given; with a direction,
    /// the selector jumps one cell past the blank if that cell is still inside the grid. For
    /// example, from (2,1) with the blank at (2,2), pressing down lands on (2,3).
    /// </summary>
    bool MoveSelector(XYCoords Coordinates, int Direction = -1)
    {
        if(_GridDictionary.ContainsKey(Coordinates.Coords))
        {
            if(_GridDictionary[Coordinates.Coords].isEmptyTile)
            {
                if(Direction != -1)
                {
                    // The codes match OnMoveInput: 0 lowers Y, 1 raises Y, 2 raises X, 3 lowers X.
                    switch(Direction)
                    {
                        // North
                        case 0:
                            if(Coordinates.Y-1 >= 1)
                            {
                                Coordinates.Y--;
                            }else{
                                return false;
                            }
                            break;
                        //South
                        case 1:
                            if(Coordinates.Y+1 <= _GridSize)
                            {
                                Coordinates.Y++;
                            }else{
                                 return false;
                            }
                            break;
                        //East   
                        case 2:
                            if(Coordinates.X+1 <= _GridSize)
                            {
                                Coordinates.X++;
                            }else{
                                return false;
                            }
                            break;
                        //West
                        case 3:
                            if(Coordinates.X-1 >= 1)
                            {
                                Coordinates.X--;
                            }else{
                                return false;
                            }
                            
                            
                            break;
                    }
                

                    Coordinates.UpdateCords();
                }
                else
                {
                    return false;
                }
            }
            

        _TileSelector.SetParent(_GridDictionary[Coordinates.Coords].tileRoot, false);
        _TileHover_Event?.Invoke();

        _SelectorCoordinates.X = Coordinates.X;
        _SelectorCoordinates.Y = Coordinates.Y;
        _SelectorCoordinates.UpdateCords();
        
        return true;
        }

        return false;
    }

    bool SetTileMovableStatus(string Coords, bool Status)
    {
        if(_GridDictionary.ContainsKey(Coords))
        {
            _GridDictionary[Coords].movable = Status;
        }

        return false;
    }

    /// <summary>
    /// The blank's solved coordinates travel with it, so success also needs the blank back at (N,
    /// N); a solved board also sets the success flag and state.
    /// </summary>
    bool CheckSuccessState()
    {
        foreach(var a in _GridDictionary)
        {
            if(!a.Value.correctPosition)
            {
                return false;
            }
        }
        
        ActiveMinigameSuccess = true;
        _CurrentGameState = GameState.success;
        return true;
    }

    public override bool OnMoveInput(InputAction.CallbackContext ctx)
    {
        if(_CurrentGameState == GameState.active)
        {
            if(ctx.started)
            {
                var _mv = ctx.ReadValue<Vector2>();

                int _DirX = 0;
                int _DirY = 0;
                int _Dirct = -1;

                // Vertical input wins over horizontal, and up lowers Y because row 1 is filled
                // first. Zero input leaves the attempt on the current cell with direction -1,
                // which selects it again and raises the hover event.
                if(_mv.y > 0)
                {
                    _DirY = -1;
                    _Dirct = 0;

                }else if(_mv.y < 0)
                {
                    _DirY = 1;
                    _Dirct = 1;
                }else if(_mv.x > 0)
                {
                    _DirX = 1;
                    _Dirct = 2;
                }else if(_mv.x < 0)
                {
                    _DirX = -1;
                    _Dirct = 3;
                }

                _MoveAttempt.X = _SelectorCoordinates.X + _DirX;
                _MoveAttempt.Y = _SelectorCoordinates.Y + _DirY;
                _MoveAttempt.UpdateCords();

                MoveSelector(_MoveAttempt, _Dirct);
            }
        }
        return false;
    }

    public override bool OnHoldBreathInput(InputAction.CallbackContext ctx)
    {
        if(_CurrentGameState == GameState.active)
        {
            if(ctx.performed)
            {
                // Only the blank's neighbours are movable, so this check limits slides to legal
                // moves.
                if(_GridDictionary[_SelectorCoordinates.Coords].movable)
                {
                    StartCoroutine(MoveSelectedTile(_SelectorCoordinates.Coords, _EmptyTile.tileLocation.Coords));
                }
            }
        }

        return false;
    }

    public override bool OnInteractInput(InputAction.CallbackContext ctx)
    {
        // The interact input starts the game from notActive; setting paused releases the wait in
        // Start.
        if(_CurrentGameState == GameState.notActive)
        {

            LeanTween.alphaCanvas(_FooterUI, 0, 1f);
            OnStartMinigame();
            
            _CurrentGameState = GameState.paused;
            timerRef.gameObject.SetActive(true);
            highscoreTimerRef.SetActive(true);
            timerRef.StartTimer();
        }

        return false;
    }

    //DEBUGGER: Test win state
    public void DebugEndGame()
    {
        StartCoroutine(DebugWin());
    }

    /// <summary>
    /// Plays the same success sequence as MoveSelectedTile without checking the board.
    /// </summary>
    IEnumerator DebugWin()
    {
            _GameSuccess_Event?.Invoke();
            _StopMusic.SetActive(true);
            _CurrentGameState = GameState.success;
            timerRef.StopTimer();
            yield return new WaitForSeconds(2);
            _GameOverText.text = _GameOver_SuccessMessage;
            winSound.PlayAudio();
            LeanTween.alphaCanvas(GameOverUI, 1f, 1f);
            yield return new WaitForSeconds(2.5f);
            ActiveMinigameSuccess = true;
            timerRef.StopTimer(true);
            EndState();
            Debug.LogError("Success You Win!");
    }

    public override bool OnCancelInput(InputAction.CallbackContext ctx)
    {
        if(ctx.action.activeControl.ToString() == ("Button:/Mouse/rightButton"))
        {
            return false;
        }
        // The exit works only after Start sets allowEarlyExit, and it reports failure before
        // ending.
        if(ctx.performed && allowEarlyExit)
        {
            MinigameFailure(true);
            _StopMusic.SetActive(true);
            
            EndMinigame();

            Debug.Log("EarlyExitFix");
        }


        return false;
    }
    
    public override void EndMinigame()
    {
        GlobalSave.Current.SetInt("SlideyPiecesPuzzleCurrentScore", 1);

        // The alternative music unlocks at most once: the beaten flag has to still be 0 and
        // getHasWon() has to report true, and then the flag is set to 1.
        if(GlobalSave.Current.GetInt("SlideyPiecesPuzzleCurrentScore", 0) == 1 && GlobalSave.Current.GetInt("isSlideyPuzzleBeaten", 0) == 0 && getHasWon())
        {
            GlobalSave.Current.SetInt("isSlideyPuzzleBeaten", 1);
            SingletonMB<AudioManager>.Instance?.SlideyPiecesAltMusic(true);

            AlternativeMusicManager.UnlockAlternativeMusic("Slidey Pieces Puzzle");
        }

        
        base.EndMinigame();
    }
     protected void EndState()
    {
 
         // Reports the result from ActiveMinigameSuccess, which the success sequence sets before
         // calling here.
         if (!ActiveMinigameSuccess)
         {
             MinigameFailure(true);
             
         }
         else
         {
             MinigameSuccess(true);
             
         }
        
        // With no GameManager, this sets single-scene loading and queues this scene's name in
        // QueuedCinematics.
        if(!SingletonMB<GameManager>.Instance)
        {
            SceneFader.LoadSceneMode = UnityEngine.SceneManagement.LoadSceneMode.Single;
            QueuedCinematics = gameObject.scene.name;
        }
        
        _StopMusic.SetActive(true);
        ArcadeEndscreen.Begin();
    }

}
