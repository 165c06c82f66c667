/*
 * Static helpers for the room scene: float rounding and parsing, integer grid geometry for
 * furniture footprints (rectangles, rotation, diagonal swapping, overlap and containment),
 * furniture height spans, content-type tests, grid lookup, time-left text, and random selection of
 * action master data. Rectangles are inclusive integer cell bounds in which top is the larger z
 * and bottom the smaller, as the containment, overlap and union code treat them. RoomAxis points
 * live in the x–z plane, and every helper here that builds one sets y to 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public static class RoomUtility {
    /// <summary>
    /// 指定した有効桁数で切り上げを行います
    /// </summary>
    /// <param name="value">目標値</param>
    /// <param name="digit">有効桁数</param>
    /// <returns>結果</returns>
    public static float ToRoundUp(float value, int digit) {
        // Scales by 10^digit, rounds away from zero, then scales back: 1.231 with digit 2 becomes
        // 1.24, and -1.231 becomes -1.24. Zero stays zero.
        double placeUnit = System.Math.Pow(10, digit);
        return (float)(value > 0 ? System.Math.Ceiling(value * placeUnit) / placeUnit : System.Math.Floor(value * placeUnit) / placeUnit);
    }

    /// <summary>
    /// 指定した有効桁数で切り捨てを行います
    /// </summary>
    /// <param name="value">目標値</param>
    /// <param name="digits">有効桁数</param>
    /// <returns>結果</returns>
    public static float ToRoundDown(float value, int digits) {
        // Scales by 10^digits and rounds toward zero: 1.239 with 2 digits becomes 1.23, and -1.239
        // becomes -1.23.
        double placeUnit = System.Math.Pow(10, digits);
        return (float)(value > 0 ? System.Math.Floor(value * placeUnit) / placeUnit : System.Math.Ceiling(value * placeUnit) / placeUnit);
    }

    /// <summary>
    /// オブジェクトを float にパースします
    /// </summary>
    /// <param name="target">オブジェクト</param>
    /// <returns>float パース結果</returns>
    public static float ToFloat(object target) {
        // Returns -1 for null input, for unparsable input and for the input -1 itself. The reset
        // after a failed parse is needed because a failed TryParse writes 0. Parsing uses the
        // invariant culture and allows exponents and thousands separators, so "1,234.5" gives
        // 1234.5.
        float result = -1;
        if (target != null && !float.TryParse(Convert.ToString(target, System.Globalization.CultureInfo.InvariantCulture), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out result)) {
            result = -1;
        }
        return result;
    }

    /// <summary>
    /// A threshold of 0.01 treats 1.005 and 1.0 as equal, and a threshold of 0 requires exact
    /// equality.
    /// </summary>
    public static bool FloatEquals(float a, float b, float threshold) {
        // Returns true when the difference is within threshold, so callers get true for
        // values that are equal or nearly equal.
        return Mathf.Abs(a - b) <= threshold;
    }

    /// <summary>
    /// string[] を int[] にパースします
    /// </summary>
    /// <param name="args">文字列配列</param>
    /// <returns>int 配列</returns>
    public static int[] ToIntArray(string[] args) {
        // Entries that fail int.TryParse are dropped rather than defaulted, so ["1", "x", "3"]
        // gives [1, 3] and the result can be shorter than the input.
        List<int> result = new List<int>();
        for (int i = 0; i < args.Length; ++i) {
            int temp;
            if (int.TryParse(args[i], out temp)) {
                result.Add(temp);
            }
        }
        return result.ToArray();
    }

    /// <summary>
    /// 指定したコンポーネントが有効になっているか判定します
    /// </summary>
    /// <param name="target">チェック対象</param>
    public static bool IsEnabled(MonoBehaviour target) {
        // Unity's overloaded null check also treats a destroyed component as null, which gives
        // false.
        return target != null ? target.enabled : false;
    }

    /// <summary>
    /// コンポーネントを取得し、なければ追加して返します
    /// </summary>
    /// <typeparam name="T">コンポーネント型</typeparam>
    /// <param name="target">Transform</param>
    /// <returns>コンポーネント</returns>
    public static T GetOrAddComponent<T>(Transform target) where T : Component {
        // A null transform returns null; otherwise an existing component is reused and only a
        // missing one is added, so repeated calls add it once.
        if (target == null) return null;
        T component = target.gameObject.GetComponent<T>();
        if (component == null) {
            component = target.gameObject.AddComponent<T>();
        }
        return component;
    }

    /// <summary>
    /// 度を回転値に変換します
    /// </summary>
    /// <param name="degree">度</param>
    /// <returns>回転値</returns>
    public static float ToRadian(float degree) {
        // Multiplies by about π/180, so 180 degrees gives roughly 3.14159.
        return 0.0174532925f * degree;
    }

    /// <summary>
    /// 指定点を指定中心点に指定回転値回転します
    /// </summary>
    /// <param name="center">中心点</param>
    /// <param name="target">指定点</param>
    /// <param name="radian">回転値</param>
    /// <returns>結果</returns>
    public static Vector2 OffsetRotate(Vector2 center, Vector2 target, float radian) {
        // Rotates counterclockwise about center for positive radians; center (0,0), target (1,0)
        // and π/2 give about (0,1).
        var targetVec = target - center;
        Vector2 result;
        result.x = Mathf.Cos(radian) * targetVec.x - Mathf.Sin(radian) * targetVec.y + center.x;
        result.y = Mathf.Sin(radian) * targetVec.x + Mathf.Cos(radian) * targetVec.y + center.y;
        return result;
    }

    /// <summary>
    /// 指定点を指定中心点に指定回転値回転します
    /// </summary>
    /// <param name="center">中心点</param>
    /// <param name="target">指定点</param>
    /// <param name="radian">回転値</param>
    /// <returns>結果</returns>
    public static RoomAxis OffsetRotate(RoomAxis center, RoomAxis target, float radian) {
        // Rotates in the x–z plane and rounds to whole cells; target (2,0,0) turned 90 degrees
        // about the origin lands on (0,0,2).
        var result = OffsetRotate(new Vector2(center.x, center.z), new Vector2(target.x, target.z), radian);
        RoomAxis axis;
        axis.x = Mathf.RoundToInt(result.x);
        axis.y = 0;
        axis.z = Mathf.RoundToInt(result.y);
        return axis;
    }

    /// <summary>
    /// Swaps the x and z offsets from center, mirroring across the diagonal through it; center
    /// (1,0,1) and target (3,0,2) give (2,0,3).
    /// </summary>
    public static RoomAxis OffsetInvert(RoomAxis center, RoomAxis target) {
        RoomAxis axis;
        axis.z = target.x - center.x + center.z;
        axis.y = 0;
        axis.x = target.z - center.z + center.x;
        return axis;
    }

    /// <summary>
    /// Builds an inclusive cell footprint shifted back from center by content.offset. Values are
    /// passed as left, right, top, bottom, the order the other Set calls here use. Center x 5, z 5
    /// with offset (1,1), width 3 and depth 2 gives left 4, right 6, top 5, bottom 4.
    /// </summary>
    public static void CreateRect(RoomContentBase content, ref RoomRect ref_result, RoomAxis center) {
        ref_result.Set(center.x - content.offset.x, center.x - content.offset.x + content.size.width - 1, center.z - content.offset.z + content.size.depth - 1, center.z - content.offset.z);
    }

    /// <summary>
    /// Takes the union of the root's own footprint and every node visited by PostOrder. Each node
    /// is placed at center plus its relation offset and gets its own CreateRect and InvertRect.
    /// When the root's direction differs from beforeDirection, each child cell is first swapped
    /// across the diagonal through center.
    /// </summary>
    public static void CreateRelationRect(RoomFurnitureRelationNode root, ref RoomRect ref_result, RoomAxis center) {
        RoomAxis cell = new RoomAxis();
        RoomRect rect = new RoomRect() { left = 0, right = 0, top = 0, bottom = 0 };
        RoomRect relationRect = rect;
        // 自分自身のサイズ
        CreateRect(root.node, ref relationRect, center);
        InvertRect(root.node, ref relationRect, center);
        // 子供のサイズ
        if (root != null) {
            root.PostOrder((item) => {
                cell.z = center.z + item.relation.z;
                cell.x = center.x + item.relation.x;
                cell.y = 0;
                if (root.node.direction != root.node.beforeDirection) {
                    cell = OffsetInvert(center, cell);
                }
                // rect is reused for each child, and CreateRect rewrites all four edges, so
                // nothing carries over between children.
                CreateRect(item, ref rect, cell);
                InvertRect(item, ref rect, cell);
                // The union keeps the smallest left and bottom and the largest right and top.
                relationRect.left = Mathf.Min(relationRect.left, rect.left);
                relationRect.right = Mathf.Max(relationRect.right, rect.right);
                relationRect.top = Mathf.Max(relationRect.top, rect.top);
                relationRect.bottom = Mathf.Min(relationRect.bottom, rect.bottom);
            });
        }
        ref_result = relationRect;
    }

    /// <summary>
    /// Turns the top-left and bottom-right corners about rotateOrigin by direction times
    /// GRID_ROTATE_UNIT degrees, negated for clockwise, and rounds each corner to the nearest cell.
    /// </summary>
    public static void RotateRect(RoomContentBase content, ref RoomRect ref_result, RoomAxis rotateOrigin, bool isClockwise) {
        int rotateDirection = content.direction * (isClockwise ? -1 : 1);
        Vector2 center = new Vector2(rotateOrigin.x, rotateOrigin.z);
        Vector2 topLeft = new Vector2(ref_result.left, ref_result.top);
        Vector2 bottomRight = new Vector2(ref_result.right, ref_result.bottom);
        float rad = ToRadian(rotateDirection * DEFINE_APP.ROOM.GRID_ROTATE_UNIT);
        topLeft = OffsetRotate(center, topLeft, rad);
        bottomRight = OffsetRotate(center, bottomRight, rad);
        ref_result.Set(Mathf.RoundToInt(topLeft.x), Mathf.RoundToInt(bottomRight.x), Mathf.RoundToInt(topLeft.y), Mathf.RoundToInt(bottomRight.y));
    }

    public static void InvertRect(RoomContentBase content, ref RoomRect ref_result, RoomAxis invertOrigin) {
        // Direction 0 leaves the rectangle untouched; any other direction swaps each corner's x
        // and z offsets from the origin through OffsetInvert.
        if (content.direction == 0) return;

        RoomAxis origin;
        origin.z = invertOrigin.z;
        origin.x = invertOrigin.x;
        origin.y = 0;
        RoomAxis topLeft;
        topLeft.z = ref_result.top;
        topLeft.x = ref_result.left;
        topLeft.y = 0;
        RoomAxis bottomRight;
        bottomRight.z = ref_result.bottom;
        bottomRight.x = ref_result.right;
        bottomRight.y = 0;

        topLeft = OffsetInvert(origin, topLeft);
        bottomRight = OffsetInvert(origin, bottomRight);
        ref_result.Set(topLeft.x, bottomRight.x, topLeft.z, bottomRight.z);
    }

    /// <summary>
    /// 指定矩形が指定矩形内に内包されるかを判定します
    /// </summary>
    /// <param name="inner">内側矩形</param>
    /// <param name="outer">外側矩形</param>
    /// <returns>判定結果</returns>
    public static bool IsContainRect(RoomRect inner, RoomRect outer) {
        // All edges are inclusive, so a rectangle equal to outer counts as contained.
        bool result = true;
        result &= inner.left >= outer.left;     // innerの左端は、outerの左端よりも大きい必要がある
        result &= inner.right <= outer.right;    // innerの右端は、outerの右端よりも小さい必要がある
        result &= inner.top <= outer.top;      // innerの上端は、outerの上端よりも小さい必要がある
        result &= inner.bottom >= outer.bottom;   // innerの下端は、outerの下端よりも大きい必要がある
        return result;
    }

    /// <summary>
    /// 指定矩形が指定矩形とかぶるかを判定します
    /// </summary>
    /// <param name="rect1">矩形1</param>
    /// <param name="rect2">矩形2</param>
    /// <returns>判定結果</returns>
    public static bool IsOverlapRect(RoomRect rect1, RoomRect rect2) {
        // Edges are inclusive, so rectangles that share one column, such as rect1 right 3 and
        // rect2 left 3, still overlap when their rows also meet.
        bool result = true;
        result &= rect1.left <= rect2.right;    // rect1の左端は、rect2の右端以下である場合
        result &= rect1.right >= rect2.left;    // rect1の右端は、rect2の左端以上である場合
        result &= rect1.top >= rect2.bottom;    // rect1の上端は、rect2の下端以上である場合
        result &= rect1.bottom <= rect2.top;    // rect1の下端は、rect2の上端以下である場合
        return result;
    }

    /// <summary>
    /// リストの家具高さを計算します
    /// </summary>
    public static int CalculateFurnituresHeight(List<RoomFurnitureBase> targetList) {
        // Measures the span from the lowest cell.y to the highest topHeight: bases 0 and 2 with
        // tops 2 and 3 give 3. An empty list keeps the seeds, and int.MinValue minus int.MaxValue
        // wraps to 1 in an unchecked context.
        int min = int.MaxValue;
        int max = int.MinValue;
        for (int i = 0; i < targetList.Count; ++i) {
            min = Mathf.Min(min, targetList[i].cell.y);
            max = Mathf.Max(max, targetList[i].topHeight);
        }
        return max - min;
    }

    /// <summary>
    /// 親子の家具高さを計算します
    /// </summary>
    public static int CalculateRelationHeight(RoomFurnitureRelationNode root) {
        // Seeded from the root node, so a root with no visited children gives its own height.
        int min = root.node.cell.y;
        int max = root.node.topHeight;
        root.PostOrder((item) => {
            min = Mathf.Min(min, item.cell.y);
            max = Mathf.Max(max, item.topHeight);
        });
        return max - min;
    }

    /// <summary>
    /// Returns the z component of the 3D cross product, which is negative when vec2 lies clockwise
    /// of vec1; for example, (1,0)×(0,-1) = -1.
    /// </summary>
    public static float Vector2Cross(Vector2 vec1, Vector2 vec2) {
        return vec1.x * vec2.y - vec1.y * vec2.x;
    }

    /// <summary>
    /// Returns true only when target lies strictly right of each edge p1→p2→p3→p4→p1, which holds
    /// inside a convex quad listed clockwise with y up. Points on an edge, and every point of a
    /// quad listed counterclockwise, give false. The square (0,0),(0,1),(1,1),(1,0) contains
    /// (0.5,0.5).
    /// </summary>
    public static bool IsInsideRect(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, Vector2 target) {
        Vector2 vector;
        bool result = true;
        vector = p1 - p2;
        var tempVec1 = p1 - target;
        result &= Vector2Cross(vector, tempVec1) < 0;
        vector = p2 - p3;
        var tempVec2 = p2 - target;
        result &= Vector2Cross(vector, tempVec2) < 0;
        vector = p3 - p4;
        var tempVec3 = p3 - target;
        result &= Vector2Cross(vector, tempVec3) < 0;
        vector = p4 - p1;
        var tempVec4 = p4 - target;
        result &= Vector2Cross(vector, tempVec4) < 0;
        return result;
    }

    /// <summary>
    /// pivot 0.5, 0.5 時のオフセット計算
    /// </summary>
    public static Vector2 GetPivotOffset(Sprite sprite, Vector2 pivot) {
        // A null sprite gives a zero offset.
        Vector2 offset = Vector2.zero;
        if (sprite != null) {
            Vector2 size = sprite.bounds.size;
            offset.x = size.x * pivot.x - sprite.pivot.x;
            offset.y = size.y * pivot.y + sprite.pivot.y;
        }
        return offset;
    }

    /// <summary>
    /// Each of these type tests returns false for null content instead of throwing.
    /// </summary>
    public static bool IsAvatar(RoomContentBase content) {
        return content == null ? false : content.contentType == DEFINE_APP.ROOM.CONTENT_TYPE.AVATAR;
    }

    public static bool IsJobObject(RoomContentBase content) {
        return content == null ? false : content.contentType == DEFINE_APP.ROOM.CONTENT_TYPE.JOB_OBJECT;
    }

    public static bool IsFurniture(RoomContentBase content) {
        return content == null ? false : IsFurniture(content.contentType);
    }

    /// <summary>
    /// FURNITURE_BORDER counts as both floor and wall, so it passes both tests.
    /// </summary>
    public static bool IsFurniture(DEFINE_APP.ROOM.CONTENT_TYPE contentType) {
        bool result = false;
        result |= IsFurnitureFloor(contentType);
        result |= IsFurnitureWall(contentType);
        return result;
    }

    public static bool IsFurnitureFloor(RoomContentBase content) {
        return content == null ? false : IsFurnitureFloor(content.contentType);
    }

    public static bool IsFurnitureFloor(DEFINE_APP.ROOM.CONTENT_TYPE contentType) {
        bool result = false;
        result |= contentType == DEFINE_APP.ROOM.CONTENT_TYPE.FURNITURE_FLOOR;
        result |= contentType == DEFINE_APP.ROOM.CONTENT_TYPE.FURNITURE_GROUP;
        result |= contentType == DEFINE_APP.ROOM.CONTENT_TYPE.FURNITURE_BORDER;
        return result;
    }

    public static bool IsFurnitureWall(RoomContentBase content) {
        return content == null ? false : IsFurnitureWall(content.contentType);
    }

    public static bool IsFurnitureWall(DEFINE_APP.ROOM.CONTENT_TYPE contentType) {
        bool result = false;
        result |= contentType == DEFINE_APP.ROOM.CONTENT_TYPE.FURNITURE_WALL;
        result |= contentType == DEFINE_APP.ROOM.CONTENT_TYPE.FURNITURE_BORDER;
        return result;
    }

    public static bool IsFurnitureBorder(RoomContentBase content) {
        return content == null ? false : IsFurnitureBorder(content.contentType);
    }

    public static bool IsFurnitureBorder(DEFINE_APP.ROOM.CONTENT_TYPE contentType) {
        return contentType == DEFINE_APP.ROOM.CONTENT_TYPE.FURNITURE_BORDER;
    }

    /// <summary>
    /// Self-riding needs rideType SELF or BOTH, or border furniture. It also always needs a height
    /// of at least 1, because the final AND applies after the ORs.
    /// </summary>
    public static bool IsRideSelf(RoomContentBase content) {
        if (content == null) return false;
        bool result = false;
        result |= content.rideType == DEFINE_APP.ROOM.RIDE_TYPE.SELF;
        result |= content.rideType == DEFINE_APP.ROOM.RIDE_TYPE.BOTH;
        result |= IsFurnitureBorder(content);
        result &= content.size.height >= 1;
        return result;
    }

    /// <summary>
    /// Accepts PARTNER or BOTH; unlike IsRideSelf, this test does not check height.
    /// </summary>
    public static bool IsRidePartner(RoomContentBase content) {
        if (content == null) return false;
        bool result = false;
        result |= content.rideType == DEFINE_APP.ROOM.RIDE_TYPE.PARTNER;
        result |= content.rideType == DEFINE_APP.ROOM.RIDE_TYPE.BOTH;
        return result;
    }

    /// <summary>
    /// Larger draw orders map to more negative depth at 5 units per step, so order 2 gives -10.
    /// </summary>
    public static float DrawOrderToDepth(int drawOrder) {
        return 5.0f * -drawOrder;
    }

    /// <summary>
    /// Gathers grids for every content into one shared list without duplicates.
    /// </summary>
    public static void GetGridsFromRect(RoomContext context, List<RoomContentBase> contents, ref List<RoomGridBase> ref_result, bool isForDrawing) {
        for (int i = 0; i < contents.Count; ++i) {
            GetGridsFromRect(context, contents[i], ref ref_result, isForDrawing);
        }
    }

    /// <summary>
    /// Floor is tested first, so border furniture, which counts as both floor and wall, gathers
    /// only floor grids; content that is neither adds nothing. isForDrawing picks drawRect over
    /// rect, and the Contains check keeps each grid once, even across several calls.
    /// </summary>
    public static void GetGridsFromRect(RoomContext context, RoomContentBase content, ref List<RoomGridBase> ref_result, bool isForDrawing) {
        RoomRect rect = isForDrawing ? content.drawRect : content.rect;
        if (IsFurnitureFloor(content)) {
            List<RoomGridFloor> gridList = context.gridFloorManager.Deployment(rect);
            for (int j = 0; j < gridList.Count; ++j) {
                if (!ref_result.Contains(gridList[j])) {
                    ref_result.Add(gridList[j]);
                }
            }
        } else if (IsFurnitureWall(content)) {
            List<RoomGridWall> gridList = context.gridWallManager.Deployment(rect);
            for (int j = 0; j < gridList.Count; ++j) {
                if (!ref_result.Contains(gridList[j])) {
                    ref_result.Add(gridList[j]);
                }
            }
        }
    }

    #region Date Utilities
    /// <summary> 終了日時か否かを判定する </summary>
    public static bool IsTimeOver(string endDateText) {
        // Null or empty text is never over. Text that fails to parse leaves endDate at
        // DateTime.MinValue, which counts as over.
        if (string.IsNullOrEmpty(endDateText)) { return false; }
        DateTime endDate = new DateTime();
        DateTime.TryParse(endDateText, out endDate);
        return IsTimeOver(endDate);
    }

    /// <summary> 終了日時か否かを判定する </summary>
    public static bool IsTimeOver(DateTime endDate) {
        // Compares DateTime.Now ticks with the end date as given, so the end date counts as over
        // from its exact tick onward.
        return DateTime.Now.Ticks >= endDate.Ticks;
    }

    /// <summary> 終了時間までの文字列をつくる </summary>
    public static string GetTimeTextOfTimeLeft(string endDateText) {
        // Empty input yields an empty string; unparsable text becomes DateTime.MinValue, which
        // gives a negative span and so an empty string as well.
        if (string.IsNullOrEmpty(endDateText)) { return string.Empty; }
        DateTime endDate = new DateTime();
        DateTime.TryParse(endDateText, out endDate);
        return GetTimeTextOfTimeLeft(endDate);
    }

    /// <summary> 終了時間までの文字列をつくる </summary>
    public static string GetTimeTextOfTimeLeft(DateTime endDate, string format = null) {
        // A negative remaining time gives an empty string through GetTimeText.
        DateTime nowDate = DateTime.Now;
        return GetTimeText(endDate - nowDate, format);
    }

    /// <summary> 時間の文字列を生成する </summary>
    public static string GetTimeText(TimeSpan timeSpan, string format = null) {
        string result = string.Empty;
        // Negative spans give an empty string. Otherwise the span is added to DateTime's zero
        // value and formatted with DateTime specifiers, so the default format shows that resulting
        // date's day, hour, minute and second.
        if (timeSpan.Ticks >= 0) {
            if (string.IsNullOrEmpty(format)) {
                format = "dd日HH時間mm分ss秒";
            }
            result = new DateTime().Add(timeSpan).ToString(format);
        }
        return result;
    }
    #endregion Date Utilities


    /// <summary>
    /// Unknown characters fall back to charaType 0. Returns null when the action id, or that chara
    /// type under it, is missing from the action table.
    /// </summary>
    public static MstRoomActionData GetMstAction(int actionId, int charaId) {
        // キャラクター情報がなければデフォルト値を使用する
        int charaType = 0;
        if (Cache.mst.chara.ContainsKey(charaId)) {
            charaType = Cache.mst.chara[charaId].charaType;
        }

        if (!Cache.mst.room.action.ContainsKey(actionId)) {
            return null;
        }
        if (!Cache.mst.room.action[actionId].ContainsKey(charaType)) {
            return null;
        }
        return Cache.mst.room.action[actionId][charaType];  // キャラタイプを条件に情報を取得する
    }

    /// <summary>
    /// Collects every between-avatar action that matches the pair and picks one at random, or
    /// returns null when none match. An id of 0 or less acts as a wildcard, and when both ids are
    /// set the match ignores order, so (3,5) matches a request for 5 and 3.
    /// </summary>
    public static MstAvatarBetweenActionData GetAvatarAction(int charaId1, int charaId2) {
        // anyCharaFlag is always true here, so rows with both ids as wildcards always match.
        var anyCharaFlag = true;
        List<MstAvatarBetweenActionData> roomActions = new List<MstAvatarBetweenActionData>();
        foreach (var item in Cache.mst.room.avatarBetweenAction.Values) {
            bool result = false;
            if (item.avatar_id1 <= 0 && item.avatar_id2 <= 0) {
                // 両方とも「誰でもいい」
                result |= anyCharaFlag;
            } else if (item.avatar_id1 <= 0) {
                // idが入っている方が指定キャラなら対象
                result |= (item.avatar_id2 == charaId1 || item.avatar_id2 == charaId2);
            } else if (item.avatar_id2 <= 0) {
                // idが入っている方が指定キャラなら対象
                result |= (item.avatar_id1 == charaId1 || item.avatar_id1 == charaId2);
            } else {
                // 通常idが入っている場合
                result |= (item.avatar_id1 == charaId1 && item.avatar_id2 == charaId2);
                result |= (item.avatar_id1 == charaId2 && item.avatar_id2 == charaId1);
            }
            if (result) {
                roomActions.Add(item);
            }
        }
        // Random.Range with int bounds excludes the maximum, so each index from 0 to Count-1 is
        // equally likely.
        return roomActions.Count == 0 ? null : roomActions[UnityEngine.Random.Range(0, roomActions.Count)];
    }

}
