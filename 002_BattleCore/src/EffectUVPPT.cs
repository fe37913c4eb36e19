/*
 * Animates a flipbook texture by rewriting its mesh UVs to show one grid cell at a time. ResetAnim
 * runs on every enable: it reads grid size, speed, frame count, loop count and flip flags from the
 * material, then shows the first frame. Update moves the frame at m_fSpeed frames per second and
 * maps the index to a cell offset for each flip mode. Becoming invisible disables the component,
 * and OnDisable then asks EffectMgr to destroy the tracked entry for m_index.
 */
using UnityEngine;

public class EffectUVPPT : EffectBase
{
    private enum ReverseType
    {
        Normal = 0,
        ReverseX = 1,
        ReverseY = 2,
        ReverseXY = 3
    }

    public float m_fLoopNum;

    public float m_fSpeed;

    /// <summary>
    /// Rows come from "_SizeX" and columns from "_SizeY".
    /// </summary>
    public float _fRowNum;

    public float _fColumnNum;

    private float _fTimer;

    public float _fNeedShowPicIndex;

    private Material _material;

    public float _fOffsetX;

    public float _fOffsetY;

    private float _fReverseX;

    private float _fReverseY;

    public float _totalPicNum;

    /// <summary>
    /// Makes sure one pass is counted once, because the last frame stays on screen for several
    /// Update calls.
    /// </summary>
    private bool _bCanChangeLoopNum;

    private ReverseType _reverseType = ReverseType.Normal;


    public bool m_bCanPlay = false;

    public bool m_bNeedLoop = true;

    void OnBecameInvisible()
    {
        this.enabled = false;
    }

    void OnBecameVisible()
    {
        this.enabled = true;
    }

    void OnEnable()
    {
        ResetAnim();
    }

    void Update()
    {
        if (!m_bCanPlay)
        {
            return;
        }
        _fTimer += Time.deltaTime;

        // Moves at most one frame per Update and discards any overshoot; at speed 10 a frame lasts
        // about 0.1 s.
        if (_fTimer >= 1.0f / m_fSpeed)
        {
            _fNeedShowPicIndex++;
            _fTimer = 0.0f;
        }

        // Wraps the index, e.g. with 8 frames an index of 8 becomes 0.
        _fNeedShowPicIndex = _fNeedShowPicIndex % _totalPicNum;

        switch (_reverseType)
        {
            case ReverseType.Normal:
                // With 4 columns, 2 rows and index 5: offsetX = 1.25 % 1 = 0.25 and offsetY = 1 -
                // 0.5*(1+1) = 0, so frames start at the top row.
                _fOffsetX = (_fNeedShowPicIndex / _fColumnNum) % 1;
                _fOffsetY = 1 - 1 / _fRowNum * (1 + Mathf.Floor(_fNeedShowPicIndex / _fColumnNum));
                break;
            case ReverseType.ReverseX:
                // The column is mirrored; the same index 5 gives offsetX = 1 - 0.25 - 0.25 = 0.5.
                _fOffsetX = 1 - 1 / _fColumnNum - (_fNeedShowPicIndex / _fColumnNum) % 1;
                _fOffsetY = 1 - 1 / _fRowNum * (1 + Mathf.Floor(_fNeedShowPicIndex / _fColumnNum));
                break;
            case ReverseType.ReverseY:
                _fOffsetX = (_fNeedShowPicIndex / _fColumnNum) % 1;
                // Counts rows from the bottom, so frame 0 has offsetY 0.
                _fOffsetY = 1 / _fRowNum * (Mathf.Floor(_fNeedShowPicIndex / _fColumnNum));
                break;
            case ReverseType.ReverseXY:
                _fOffsetX = 1 - 1 / _fColumnNum - (_fNeedShowPicIndex / _fColumnNum) % 1;
                _fOffsetY = 1 / _fRowNum * (Mathf.Floor(_fNeedShowPicIndex / _fColumnNum));
                break;
        }

        // Vertices 0, 2, 3 and 1 get the cell's bottom-left, bottom-right, top-left and top-right
        // corners.
        Vector2[] uv = new Vector2[4];
        uv[0] = new Vector2(_fOffsetX, _fOffsetY);
        uv[2] = new Vector2(_fOffsetX + 1 / _fColumnNum, _fOffsetY);
        uv[3] = new Vector2(_fOffsetX, _fOffsetY + 1 / _fRowNum);
        uv[1] = new Vector2(_fOffsetX + 1 / _fColumnNum, _fOffsetY + 1 / _fRowNum);

        MeshFilter filter = GetComponent<MeshFilter>();
        // MeshFilter.mesh gives this renderer its own mesh instance, so other objects sharing the
        // asset are unaffected.
        filter.mesh.uv = uv;

        if (_fNeedShowPicIndex == _totalPicNum - 1)
        {
            //是否循环播放
            if (!m_bNeedLoop)
            {
                // A "_LoopNum" of 0 plays the sequence once and stops on the last frame.
                m_bCanPlay = false;
            }
            else if (m_fLoopNum > 0 && _bCanChangeLoopNum)
            {
                // A loop count of 2 gives 1 on the first pass and 0 on the second, which stops
                // playback; a negative count never matches, so it loops forever.
                _bCanChangeLoopNum = false;
                m_fLoopNum--;
                if (m_fLoopNum == 0)
                {
                    m_bCanPlay = false;
                }
            }
        }
        else
        {
            // Re-arms the counter once the last frame has been left.
            if (!_bCanChangeLoopNum)
            {
                _bCanChangeLoopNum = true;
            }
        }
    }

    public void ResetAnim()
    {
        // Renderer.material gives this renderer its own material copy, and the parameters are read
        // from it.
        _material = GetComponent<Renderer>().material;

        _fRowNum = _material.GetFloat("_SizeX");
        _fColumnNum = _material.GetFloat("_SizeY");
        m_fSpeed = _material.GetFloat("_Speed");
        _fReverseX = _material.GetFloat("_ReverseX");
        _fReverseY = _material.GetFloat("_ReverseY");
        _totalPicNum = _material.GetFloat("_ImageNum");

        float loopNum = _material.GetFloat("_LoopNum");
        if (loopNum == 0)
        {
            m_bNeedLoop = false;
        }
        else
        {
            m_bNeedLoop = true;
            m_fLoopNum = loopNum;
            _bCanChangeLoopNum = true;
        }

        _fTimer = 0.0f;
        m_bCanPlay = true;
        UpdateReverseType();

        // Chooses the first cell for each flip mode: top-left, top-right, bottom-left or
        // bottom-right.
        Vector2[] uv = new Vector2[4];

        switch (_reverseType)
        {
            case ReverseType.Normal:
                _fOffsetX = 0;
                _fOffsetY = 1 - 1 / _fRowNum;
                break;
            case ReverseType.ReverseX:
                _fOffsetX = 1 - 1 / _fColumnNum;
                _fOffsetY = 1 - 1 / _fRowNum;
                break;
            case ReverseType.ReverseY:
                _fOffsetX = 0;
                _fOffsetY = 0;
                break;
            case ReverseType.ReverseXY:
                _fOffsetX = 1 - 1 / _fColumnNum;
                _fOffsetY = 0;
                break;
        }
        uv[0] = new Vector2(_fOffsetX, _fOffsetY);
        uv[2] = new Vector2(_fOffsetX + 1 / _fColumnNum, _fOffsetY);
        uv[3] = new Vector2(_fOffsetX, _fOffsetY + 1 / _fRowNum);
        uv[1] = new Vector2(_fOffsetX + 1 / _fColumnNum, _fOffsetY + 1 / _fRowNum);

        MeshFilter filter = GetComponent<MeshFilter>();
        filter.mesh.uv = uv;
    }

    private void UpdateReverseType()
    {
        // A flag above 0.5 counts as on.
        if (_fReverseX > 0.5)
        {
            if (_fReverseY > 0.5)
            {
                _reverseType = ReverseType.ReverseXY;
            }
            else
            {
                _reverseType = ReverseType.ReverseX;
            }
        }
        else
        {
            if (_fReverseY > 0.5)
            {
                _reverseType = ReverseType.ReverseY;
            }
            else
            {
                _reverseType = ReverseType.Normal;
            }
        }
    }

    private void OnDisable()
    {
        // Runs on every disable, including the one set off by OnBecameInvisible.
        Singleton<EffectMgr>.Instance.OnDestroyPoolObj(m_index);
    }
}
