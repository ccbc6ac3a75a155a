/*
 * Runs one puzzle session. Load builds and scrambles a level, and Update turns a mouse drag on the
 * face collider into moves along a single track. When a finished move leaves every piece passing
 * the level's test, GameOver saves a per-level completion bit. SwitchMode toggles discovery mode,
 * keeping the hidden mode's piece poses in poss. Quit destroys the pieces and returns to level
 * selection.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MainGame : MonoBehaviour
{
    public GameObject ground;
    public GameObject face;
    public GameObject gameOverPanel;
    public GameObject showWhenDiscovery;
    public GameObject showWhenPlay;
    Level game;
    Transform[] chosenPieces;
    Vector3 lastTouch;
    /// <summary>
    /// touchTrackId: -1 means no press, -2 means pressed but no track chosen yet, -3 means no
    /// moveable track fits this drag, and 0 or more is the chosen track index.
    /// </summary>
    int level, touchTrackId;
    bool discoveryMode = false;
    public void Load(int level)
    {
        face.SetActive(true);
        touchTrackId = -1;
        discoveryMode = false;
        showWhenDiscovery.SetActive(false);
        showWhenPlay.SetActive(true);
        // The sprite name is category_game, both 1-based: level 8 loads "2_3".
        showWhenPlay.GetComponentInChildren<Image>().sprite = Resources.Load<Sprite>($"{level / 6 + 1}_{level % 6 + 1}");
        this.level = level;
        enabled = true;
        // Levels are numbered category * 6 + game, matching the indices Menu builds.
        switch (level)
        {
            case 0: game = new C1_1(); break;
            case 1: game = new C1_2(); break;
            case 2: game = new C1_3(); break;
            case 3: game = new C1_4(); break;
            case 4: game = new C1_5(); break;
            case 5: game = new C1_6(); break;
            case 6: game = new C2_1(); break;
            case 7: game = new C2_2(); break;
            case 8: game = new C2_3(); break;
            case 9: game = new C2_4(); break;
            case 12: game = new C3_1(); break;
            case 13: game = new C3_2(); break;
            case 18: game = new C4_1(); break;
            case 19: game = new C4_2(); break;
        }
        game.Scramble();
    }
    public void SwitchMode()
    {
        discoveryMode = !discoveryMode;
        showWhenPlay.SetActive(!discoveryMode);
        showWhenDiscovery.SetActive(discoveryMode);
        // The current poses are saved, then the stored ones are restored. When nothing is stored,
        // as after Quit clears poss, the puzzle is shown solved instead.
        List<(Vector3, Quaternion)> tmpPoss = new List<(Vector3, Quaternion)>(poss);
        poss.Clear();
        foreach (Piece piece in game.GetPieces())
            poss.Add((piece.LocalPosition, piece.LocalRotation));
        if (tmpPoss.Count == 0)
            game.Solve();
        else
        {
            int i = -1;
            // Restoring by index relies on GetPieces yielding pieces in the same order as when
            // they were saved.
            foreach (Piece piece in game.GetPieces())
            {
                (piece.LocalPosition, piece.LocalRotation) = tmpPoss[++i];
            }
        }
        foreach (Track track in game.tracks)
            track.SwitchState();
    }
    public void Replay()
    {
        // Discovery mode restarts from solved and play mode rescrambles, then every track resets.
        if (discoveryMode) game.Solve();
        else game.Scramble();
        foreach (Track track in game.tracks)
            track.Reset();
    }
    public void Quit()
    {
        for(int i = 0; i < ground.transform.childCount; ++i)
            Destroy(ground.transform.GetChild(i).gameObject);
        face.SetActive(false);
        poss.Clear();
        GetComponent<Menu>().levelPanel.SetActive(true);
        GetComponent<Menu>().gamePanel.SetActive(false);
        enabled = false;
    }
    public void GameOver()
    {
        enabled = false;
        gameOverPanel.SetActive(true);
        // Completion is a bitmask per category in key c{category}: level 8 sets bit 2 of c1. The
        // star refresh and the save run only on a level's first completion.
        int info = PlayerPrefs.GetInt($"c{level / 6}");
        if (((info >> level % 6) & 1) == 0)
        {
            GetComponent<Menu>().RefreshStar(level / 6, level % 6);
            PlayerPrefs.SetInt($"c{level / 6}", info | (1 << level % 6));
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Holds the piece poses of the mode not currently shown, in GetPieces order.
    /// </summary>
    readonly List<(Vector3, Quaternion)> poss = new List<(Vector3, Quaternion)>();
    void Update()
    {
        // Only a held button whose ray hits the collider named face counts. Points are converted
        // to ground's local space.
        if (Input.GetMouseButton(0) && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit) && hit.collider.name == "face")
        {
            Vector3 touchPoint = ground.transform.InverseTransformPoint(hit.point);
            if (touchTrackId == -1)
            {
                lastTouch = touchPoint;
                // The first frame only records the start point. A track is picked once the touch
                // point is no longer close to it.
                touchTrackId = -2;
            }
            else if (!Tools.IsClose(lastTouch, touchPoint))
            {
                if (touchTrackId == -2)
                {
                    // The moveable track with the largest GetDistance for the start point and drag
                    // direction wins. Any distance above -1 qualifies, and ties keep the earlier
                    // index.
                    float max = -1;
                    for (int i = 0; i < game.tracks.Length; i++)
                    {
                        float dis = game.tracks[i].GetDistance(lastTouch, touchPoint - lastTouch);
                        if (dis > max && game.tracks[i].IsMoveable())
                        {
                            max = dis;
                            touchTrackId = i;
                        }
                    }
                    // The pieces the track accepts at drag start stay fixed for the whole drag. If
                    // no track qualifies, the drag is marked -3 and ignored until release.
                    if (touchTrackId >= 0)
                        chosenPieces = game.GetPieces().Where(p => game.tracks[touchTrackId].Test(p.TestPoint)).Select(p => p.gameObject.transform).ToArray();
                    else touchTrackId = -3;
                }
                else if (touchTrackId >= 0)
                {
                    // Each frame moves by the change since the previous frame, then advances the
                    // reference point.
                    game.tracks[touchTrackId].Move(chosenPieces, lastTouch, touchPoint);
                    lastTouch = touchPoint;
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (touchTrackId >= 0)
            {
                // The win check runs only when MoveEnd returns true and discovery mode is off.
                if (game.tracks[touchTrackId].MoveEnd(chosenPieces) && !discoveryMode && game.GetPieces().All(p => game.Test(p)))
                    GameOver();
            }
            // Every release clears the drag state, including drags that never chose a track.
            touchTrackId = -1;
        }
    }
}
