/*
 * Draws a world-map march line as a textured quad mesh between two cells and moves a child named
 * ArmyObject along it. positionFilter clamps StartCell and EndCell to non-negative values and maps
 * them to local points, and updateMesh then builds either one quad or, for ShowType 1 on long
 * lines, two end quads that fade. Each CustomUpdate lowers uvOffset at Speed to scroll the
 * texture, rewrites only the UVs, and places the army from the remaining server time times
 * armySpeed. SetPosition and SetShowType rebuild the mesh; SetArmyTime sets the timing and the
 * scroll rate.
 */
using UnityEngine;

/// <summary>
/// 用于控制界面的 线段 显示, 给 做世界地图上的行军单位使用
/// </summary>
public class LineSegmentSetting : ThreadMonoBehavior
{
    public Vector2 StartCell = Vector2.zero;
    public Vector2 EndCell = Vector2.zero;
    /// <summary>
    /// Picks a quarter band of the texture height: v runs from (LineType - 1) * 0.25 to 0.25 above
    /// it, so 3 gives 0.5 to 0.75, and values 1 to 4 stay inside 0..1.
    /// </summary>
    public int LineType = 3;
    public float ArmyPos = 0;
    public float ShowLength = 4; // 线段两端渐变部分的长度
    /// <summary>
    /// Thickness of the quad in local units, and also the length of one texture repeat along the
    /// line, so tiles keep their aspect.
    /// </summary>
    public float LineHeight = 0.112676054f;
    /// <summary>
    /// Texture scroll rate in UV units per second; SetArmyTime sets it.
    /// </summary>
    public double Speed = 1;
    public int LineMaxSpeed = 14;

    private float MaxPos = 1.0f;
    /// <summary>
    /// Both are clamped to 0..1 in updateMesh and written to uv2.x of the ShowType 1 mesh.
    /// </summary>
    private float EndAlpha = 0f;
    private float StartAlpha = 1f;
    private int ShowType = 0;
	
    private Vector2 StartPoint = Vector2.zero;
    private Vector2 EndPoint = Vector2.zero;
    private Transform ArmyObject;
    private MeshFilter mf = null;
    private MeshRenderer mr = null;
    private float uvOffset = 0;

	// 时间相关
    private double startTime = 0, endTime = 0;
	private double origEndTime = 0;
    private float armySpeed = 0;
	/// <summary>
	/// Length of EndCell - StartCell in cell units, taken before the y halving; UpdateArmy uses it
	/// to turn distance travelled into a fraction.
	/// </summary>
	private float diatance = 1f;
	private float armySpeedX = 0f, armySpeedY = 0f;
	
	// Use this for initialization
	protected override void Start () 
    {
        // A fresh Mesh is assigned, so this component builds into its own mesh. positionFilter
        // must run before updateMesh, because the mesh uses StartPoint and EndPoint.
        ArmyObject = this.transform.Find("ArmyObject");
        mf = this.GetComponent<MeshFilter>();
        mf.mesh = new Mesh();
        mr = this.GetComponent<MeshRenderer>();
        
        positionFilter();
        updateMesh();
        
    }

    /// <summary>
    /// 初始化军队行军图位置
    /// </summary>
    private void InitArmyPosition()
    {
        if(ArmyObject)
        {
            float pos = 0;
            Vector3 armyV = ArmyObject.position;
            // pos is the elapsed fraction of the march: 0 for an empty or reversed time range, 1
            // once endTime has passed, otherwise elapsed time over total time, capped at MaxPos.
            if (startTime >= endTime)
            {
                pos = 0;
            }
            else if (endTime < GameFrameWork.ServerTimeManager.instance.curTime)
            {
                pos = 1;
            }
            else
            {
                float curTime = Mathf.Max((float)(GameFrameWork.ServerTimeManager.instance.curTime - startTime), 0);
                pos = (float)(curTime / (endTime - startTime));
                pos = Mathf.Min(pos, MaxPos);
            }
            Vector2 newPt = Vector2.Lerp(StartPoint, EndPoint, pos);
            armyV.x = newPt.x;
            armyV.y = newPt.y;
            armyV.z = this.transform.position.z - 0.1f;
            ArmyObject.position = armyV;

            this.CalArmySpeed();
        }
    }

    public void SetPosition(float orgX, float orgY, float destX, float destY)
    {
        this.StartCell.x = orgX;
        this.StartCell.y = orgY;
        this.EndCell.x = destX;
        this.EndCell.y = destY;

        positionFilter();
        updateMesh();
    }

    public void SetArmyTime(double sT, double eT, double oT, double speed)
    {
        this.startTime = sT;
        this.endTime = eT;
		this.origEndTime = oT;
		// Divides by 3,600,000; UpdateArmy multiplies the remaining time by this to get a distance
		// in cell units. Example: speed 7200 gives 0.002.
		this.armySpeed = (float)speed / 3600 / 1000f;
		// Speed becomes the ratio of the original duration to the current one, capped at
		// LineMaxSpeed. Example: start 0, original end 100 and end 50 give 2, so the texture
		// scrolls twice as fast.
		if(origEndTime == endTime){
			this.Speed = 1;
		}else{
			this.Speed = Mathf.Min(LineMaxSpeed, 
									(float)((origEndTime - startTime) / (endTime - startTime)));
		}
    }

    private void CalArmySpeed()
    {
		
        if(ArmyObject)
        {
            
        }
    }

    public void SetShowType(int type)
    {
        this.ShowType = type;
        updateMesh();
    }

	/// <summary>
    /// 将格子位置（负值取0）转换为Scene的显示位置，Y坐标取一半。
	/// </summary>
    private void positionFilter()
    {
        if(StartCell.x < 0) StartCell.x = 0;
        if(StartCell.y < 0) StartCell.y = 0;
        if(EndCell.x < 0) EndCell.x = 0;
        if(EndCell.y < 0) EndCell.y = 0;
        // Identical cells would give a zero-length line, and the mesh divides by that length;
        // nudging x by 0.001 keeps it non-zero.
        if(StartCell.x == EndCell.x && StartCell.y == EndCell.y)
        {
            EndCell.x = EndCell.x + 0.001f;
        }

        StartPoint.x = StartCell.x;
        // Rows are negated and halved. Example: cell (4, 6) maps to (4, -3).
        StartPoint.y = -StartCell.y * 0.5f;

        EndPoint.x = EndCell.x;
        EndPoint.y = -EndCell.y * 0.5f;

		diatance = (EndCell - StartCell).magnitude;
    }

	/// <summary>
	/// 更新MESH的位置信息
	/// </summary>
	
    private void updateMesh()
    {
        if (this.mf != null)
        {
            if (StartAlpha > 1f)
            {
                StartAlpha = 1f;
            }
            else if(StartAlpha < 0f)
            {
                StartAlpha = 0f;
            }

            if (EndAlpha > 1f)
            {
                EndAlpha = 1f;
            }
            else if (EndAlpha < 0f)
            {
                EndAlpha = 0f;
            }

            Vector3 vec = EndPoint - StartPoint;
            float dis = vec.magnitude;
            float angleToStart = Mathf.Atan2(vec.y, vec.x) * 180.0f / Mathf.PI;
            // ang turns the direction by -90 degrees, so (lineHeight2, lineHeight1) is a
            // perpendicular offset of half LineHeight; v1 and v2 straddle StartPoint, and v3 and
            // v4 are those points shifted by the whole line vector. Example: a line along +x gives
            // offset (0, -LineHeight/2), so v1 lies above StartPoint and v2 below it.
            float ang = angleToStart - 90;
            float lineHeight2 = Mathf.Cos(ang * Mathf.PI / 180.0f) * (LineHeight * 0.5f);
            float lineHeight1 = Mathf.Sin(ang * Mathf.PI / 180.0f) * (LineHeight * 0.5f);
            float lineWidth = dis;
            Vector3 v1 = new Vector3(StartPoint.x - lineHeight2, StartPoint.y - lineHeight1, 0);
            Vector3 v2 = new Vector3(StartPoint.x + lineHeight2, StartPoint.y + lineHeight1, 0);
            lineHeight2 = Mathf.Cos(angleToStart * Mathf.PI / 180.0f) * (lineWidth);
            lineHeight1 = Mathf.Sin(angleToStart * Mathf.PI / 180.0f) * (lineWidth);
            Vector3 v3 = new Vector3(v1.x + lineHeight2, v1.y + lineHeight1, 0);
            Vector3 v4 = new Vector3(v2.x + lineHeight2, v2.y + lineHeight1, 0);

            // Line length in LineHeight units, which is the number of texture repeats. Example:
            // length 2 with the default LineHeight gives 17.75.
            float uvX = lineWidth / (LineHeight * 1.0f);
            // uv分割为4份
            if (ShowType == 0 || lineWidth < ShowLength * 2)
            {
                // uv
                Vector2[] uv = new Vector2[4];
                Vector3[] vertices = new Vector3[4];
                Vector2[] uv2 = new Vector2[4];
                // Two triangles, 1-2-3 and 2-1-0, cover the quad v1 v2 v3 v4.
                int[] triangles = new int[6] { 1, 2, 3, 2, 1, 0 };
                vertices[0] = v1;
                vertices[1] = v2;
                vertices[2] = v3;
                vertices[3] = v4;
                uv[0] = new Vector2(uvOffset, ((LineType - 1) * 0.25f) + 0.25f);
                uv[1] = new Vector2(uvOffset, (LineType - 1) * 0.25f);
                uv[2] = new Vector2((uvX) + uvOffset, ((LineType - 1) * 0.25f) + 0.25f);
                uv[3] = new Vector2((uvX) + uvOffset, (LineType - 1) * 0.25f);
                // Every vertex gets a uv2.x of 1, so the single quad carries no fade.
                uv2[0] = new Vector2(1, 0);
                uv2[1] = new Vector2(1, 0);
                uv2[2] = new Vector2(1, 0);
                uv2[3] = new Vector2(1, 0);
                Mesh mesh = mf.mesh;
                mesh.Clear();
                mesh.vertices = vertices;
                mesh.uv = uv;
                mesh.uv2 = uv2;
                mesh.triangles = triangles;
                mf.mesh = mesh;
            }
            else if (ShowType == 1)
            {
                Vector3[] vertices = new Vector3[8];
                Vector2[] uv = new Vector2[8];
                Vector2[] uv2 = new Vector2[8];
                // Two quads: vertices 0 to 3 cover the first ShowLength of the line and 4 to 7 the
                // last ShowLength; no triangle uses the span between vertices 2-3 and 4-5.
                int[] triangles = new int[12] { 1, 2, 3, 2, 1, 0, 5, 6, 7, 6, 5, 4 };
                vertices[0] = v1;
                vertices[1] = v2;
                vertices[2] = Vector3.Lerp(v1, v3, (ShowLength) / lineWidth);
                vertices[3] = Vector3.Lerp(v2, v4, (ShowLength) / lineWidth);
                vertices[4] = Vector3.Lerp(v1, v3, (lineWidth - ShowLength) / lineWidth);
                vertices[5] = Vector3.Lerp(v2, v4, (lineWidth - ShowLength) / lineWidth);
                vertices[6] = v3;
                vertices[7] = v4;
                uv[0] = new Vector2(uvOffset, ((LineType - 1) * 0.25f) + 0.25f);
                uv[1] = new Vector2(uvOffset, (LineType - 1) * 0.25f);

                uv[6] = new Vector2((uvX) + uvOffset, ((LineType - 1) * 0.25f) + 0.25f);
                uv[7] = new Vector2((uvX) + uvOffset, (LineType - 1) * 0.25f);

                // UVs are interpolated with the same fractions as the vertices, so the texture
                // stays continuous across the cuts.
                uv[2] = Vector2.Lerp(uv[0], uv[6], (ShowLength) / lineWidth);
                uv[3] = Vector2.Lerp(uv[1], uv[7], (ShowLength) / lineWidth);

                uv[4] = Vector2.Lerp(uv[0], uv[6], (lineWidth - ShowLength) / lineWidth);
                uv[5] = Vector2.Lerp(uv[1], uv[7], (lineWidth - ShowLength) / lineWidth);

                // The outer ends carry StartAlpha and the inner cut points carry EndAlpha, so each
                // end quad fades from the line end toward the middle.
                uv2[0] = new Vector2(StartAlpha, 0);
                uv2[1] = new Vector2(StartAlpha, 0);

                uv2[2] = new Vector2(EndAlpha, 0);
                uv2[3] = new Vector2(EndAlpha, 0);

                uv2[4] = new Vector2(EndAlpha, 0);
                uv2[5] = new Vector2(EndAlpha, 0);

                uv2[6] = new Vector2(StartAlpha, 0);
                uv2[7] = new Vector2(StartAlpha, 0);

                Mesh mesh = mf.mesh;
                mesh.Clear();
                mesh.vertices = vertices;
                mesh.uv2 = uv2;
                mesh.uv = uv;
                mesh.triangles = triangles;
                mf.mesh = mesh;
            }
        }
    }

    public override void CustomUpdate()
    {
        if (mf == null)
        {
            return;
        }
        // Moves the texture by Speed per second. Adding back 1000, a whole number of repeats, once
        // the value reaches -1000 keeps the float small enough to stay precise.
        uvOffset -= (float)Speed * Time.deltaTime;
        if (uvOffset <= -1000)
        {
            uvOffset += 1000;
        }
        // UVs are rewritten first, then the army is placed for the same frame.
        UpdateLine();
        UpdateArmy();
    }

    private void UpdateArmy()
    {
        if(ArmyObject)
        {
            float pos = 0;
            Vector3 armyV = ArmyObject.position;
            // pos is the fraction of the line still ahead, measured back from EndPoint: 1 (at the
            // start) for an empty time range, 0 (at the end) after endTime. Otherwise it is the
            // remaining time times armySpeed over diatance; for example, 100 left, armySpeed 0.002
            // and diatance 5 give 0.04. Vector2.Lerp clamps pos to 0..1.
            if (startTime >= endTime)
            {
                pos = 1;
            }
            else if (endTime < GameFrameWork.ServerTimeManager.instance.curTime)
            {
                pos = 0;
            }
            else
            {
                float delTime = (float)(endTime - GameFrameWork.ServerTimeManager.instance.curTime) * armySpeed;
                pos = delTime / diatance;
            }
            Vector2 newPt = Vector2.Lerp(EndPoint, StartPoint, pos);
            armyV.x = newPt.x;
            armyV.y = newPt.y;
            // Offset 0.1 from the line's z, so the army and the line do not share a depth.
            armyV.z = this.transform.position.z - 0.1f;
            ArmyObject.position = armyV;
        }
    }

    /// <summary>
    /// Rewrites only the UVs, so the array length must match the vertex count updateMesh built.
    /// Both methods pick their branch with the same test, which holds only while ShowType,
    /// ShowLength and LineHeight are unchanged since the last updateMesh.
    /// </summary>
    private void UpdateLine()
    {
        Vector3 vec = EndPoint - StartPoint;
        float lineWidth = vec.magnitude;
        float uvX = lineWidth / (LineHeight * 1.0f);
        // uv分割为4份
        if (ShowType == 0 || lineWidth < ShowLength * 2)
        {
            // uv
            Vector2[] uv = new Vector2[4];

            uv[0] = new Vector2(uvOffset, ((LineType - 1) * 0.25f) + 0.25f);
            uv[1] = new Vector2(uvOffset, (LineType - 1) * 0.25f);
            uv[2] = new Vector2((uvX) + uvOffset, ((LineType - 1) * 0.25f) + 0.25f);
            uv[3] = new Vector2((uvX) + uvOffset, (LineType - 1) * 0.25f);
            Mesh mesh = mf.mesh;
            mesh.uv = uv;
            mf.mesh = mesh;
        }
        else if (ShowType == 1)
        {
            Vector2[] uv = new Vector2[8];

            uv[0] = new Vector2(uvOffset, ((LineType - 1) * 0.25f) + 0.25f);
            uv[1] = new Vector2(uvOffset, (LineType - 1) * 0.25f);

            uv[6] = new Vector2((uvX) + uvOffset, ((LineType - 1) * 0.25f) + 0.25f);
            uv[7] = new Vector2((uvX) + uvOffset, (LineType - 1) * 0.25f);

            uv[2] = Vector2.Lerp(uv[0], uv[6], (ShowLength) / lineWidth);
            uv[3] = Vector2.Lerp(uv[1], uv[7], (ShowLength) / lineWidth);

            uv[4] = Vector2.Lerp(uv[0], uv[6], (lineWidth - ShowLength) / lineWidth);
            uv[5] = Vector2.Lerp(uv[1], uv[7], (lineWidth - ShowLength) / lineWidth);

            Mesh mesh = mf.mesh;
            mesh.uv = uv;
            mf.mesh = mesh;
        }
    }
}
