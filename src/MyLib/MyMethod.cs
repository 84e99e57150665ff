/*
 * Static Unity helpers for rounding numbers, reparenting and placing objects, spawning prefabs,
 * and batch work over every object with a given tag, such as toggling, destroying, or restarting
 * and reversing their tween components. Every tag helper looks up its objects with
 * FindGameObjectsWithTag and ends by calling Resources.UnloadUnusedAssets. Reflection-based
 * cleanup destroys GameObject properties and nulls the properties of an object. Button setup
 * copies a function name, a target and arguments into the target object's BtnMng component.
 */
using System.Reflection;
using UnityEngine;
using MyLib.MyDT;

namespace MyLib
{
    /// <summary>
    /// Deriving from MonoBehaviour lets the static methods call the inherited Instantiate and
    /// Destroy without qualification.
    /// </summary>
    public class MyMethod : MonoBehaviour
    {
        /// <summary>
        /// Added before flooring, or subtracted before ceiling, so that a value exactly halfway
        /// rounds away from zero.
        /// </summary>
        const double ROUND_BOUNDARY = 0.5;
        /// <summary>
        /// Rounds half away from zero at iDigits decimal places by scaling, shifting by 0.5 and
        /// truncating toward the sign. For example, 1.25 with 1 digit becomes 12.5 + 0.5 = 13,
        /// which is floored and divided to give 1.3. For -1.25, Ceiling(-12.5 - 0.5) = -13 gives
        /// -1.3. Zero takes the second branch and still yields zero.
        /// </summary>
        public static double ToHalfAdjust(double dValue, int iDigits)
        {
            double dCoef = System.Math.Pow(10, iDigits);
            return dValue > 0 ? System.Math.Floor((dValue * dCoef) + ROUND_BOUNDARY) / dCoef :
                    System.Math.Ceiling((dValue * dCoef) - ROUND_BOUNDARY) / dCoef;
        }
        public static void setLocalScale(ref GameObject goObj, Vector3 v3Scale)
        {
            goObj.transform.localScale = v3Scale;
        }
        public static void setLocalPosition(ref GameObject goObj, Vector3 v3Pos)
        {
            goObj.transform.localPosition = v3Pos;
        }
        public static void setLocalRotate(ref GameObject goObj, Vector3 v3Rotate)
        {
            // The vector is read as Euler angles in degrees and converted to a quaternion.
            goObj.transform.localRotation = Quaternion.Euler(v3Rotate);
        }
        /// <summary>
        /// custom setting
        /// </summary>
        /// <param name="goChild"></param>
        /// <param name="goParrent"></param>
        public static void setParrent(ref GameObject goChild, ref GameObject goParrent, Vector3 v3Scale, Vector3 v3Pos)
        {
            // Scale and position are applied exactly as given, relative to the new parent.
            setParrentExec(ref goChild, ref goParrent, v3Scale, v3Pos);
        }
        /// <summary>
        /// default setting.
        /// scale=1,position=goChild.position
        /// it is usually resource'object.
        /// resource position has char.
        /// if use default setting, object have bad position.
        /// </summary>
        /// <param name="goChild"></param>
        /// <param name="goParrent"></param>
        public static void setParrent(ref GameObject goChild, ref GameObject goParrent)
        {
            // The child's local position is read before reparenting, so the same numbers are
            // reapplied in the new parent's space, and scale is forced to one.
            setParrentExec(ref goChild, ref goParrent, Vector3.one, goChild.transform.localPosition);
        }
        /// <summary>
        /// scale, position is custom setting.
        /// </summary>
        /// <param name="goChild"></param>
        /// <param name="goParrent"></param>
        /// <param name="v3Scale"></param>
        /// <param name="v3Pos"></param>
        public static void setParrentExec(ref GameObject goChild, ref GameObject goParrent, Vector3 v3Scale, Vector3 v3Pos)
        {
            // Changing the parent makes Unity adjust the local values to keep the world transform.
            // Scale and position are therefore set after the parent, so that they override that
            // adjustment.
            goChild.transform.parent = goParrent.transform;
            setLocalScale(ref goChild, v3Scale);
            setLocalPosition(ref goChild, v3Pos);
        }

        //setting prefab
        public static GameObject setInstantiate(ref GameObject goPrefab)
        {
            // Returns a new clone; the referenced prefab itself is left unchanged.
            return Instantiate(goPrefab);
        }
        public static GameObject setInstantiate(string strPrefabPath)
        {
            string strTrace = System.Environment.StackTrace;
            // The path is relative to a Resources folder. The "as" cast gives null if the
            // instantiated object is not a GameObject.
            return Instantiate(Resources.Load(strPrefabPath)) as GameObject;
        }
        public static void setOffTag(string strArg)
        {
            // Only active tagged objects are returned, so objects switched off here are no longer
            // found by later tag searches. An undefined tag makes this call throw.
            GameObject[] FindTagObjects = GameObject.FindGameObjectsWithTag(strArg);
            for (int i = 0; i < FindTagObjects.Length; i++)
            {
                FindTagObjects[i].SetActive(false);
            }
            Resources.UnloadUnusedAssets();
        }
        public static void setOnTag(string strArg)
        {
            GameObject[] FindTagObjects = GameObject.FindGameObjectsWithTag(strArg);
            for (int i = 0; i < FindTagObjects.Length; i++)
            {
                FindTagObjects[i].SetActive(true);
            }
            Resources.UnloadUnusedAssets();
        }
        //because delete tag.
        public static void setDestroyTag(string strArg)
        {
            GameObject[] FindTagObjects = GameObject.FindGameObjectsWithTag(strArg);
            for (int i = 0; i < FindTagObjects.Length; i++)
            {
                // Destroy is deferred until the end of the current frame, so the objects still
                // exist for the rest of this frame.
                Destroy(FindTagObjects[i]);
            }
            Resources.UnloadUnusedAssets();
        }
        //FadeTag
        public static void setTweenTag(string strArg)
        {
            GameObject[] FindTagObjects = GameObject.FindGameObjectsWithTag(strArg);
            TweenAlpha componentTweenAlpha;
            for (int i = 0; i < FindTagObjects.Length; i++)
            {
                // Each tagged object must carry a TweenAlpha. Otherwise this returns null and the
                // next call throws.
                componentTweenAlpha = FindTagObjects[i].GetComponent<TweenAlpha>();
                componentTweenAlpha.ResetToBeginning();
                componentTweenAlpha.enabled = true;
            }
            Resources.UnloadUnusedAssets();
        }
        public static void setTweenLongTag(string strArg)
        {
            GameObject[] FindTagObjects = GameObject.FindGameObjectsWithTag(strArg);
            for (int i = 0; i < FindTagObjects.Length; i++)
            {
                // The old component is removed and a fresh one is added, fading alpha from 1 to 0
                // over 5 seconds, whatever settings it had before.
                Destroy(FindTagObjects[i].GetComponent<TweenAlpha>());
                TweenAlpha componentTweenAlpha = FindTagObjects[i].AddComponent<TweenAlpha>();
                componentTweenAlpha.duration = 5f;
                componentTweenAlpha.from = 1f;
                componentTweenAlpha.to = 0f;
                componentTweenAlpha.enabled = true;
            }
            Resources.UnloadUnusedAssets();
        }
        public static void setTweenPTag(string strArg)
        {
            GameObject[] FindTagObjects = GameObject.FindGameObjectsWithTag(strArg);
            TweenPosition componentTweenPosition;
            for (int i = 0; i < FindTagObjects.Length; i++)
            {
                componentTweenPosition = FindTagObjects[i].GetComponent<TweenPosition>();
                componentTweenPosition.ResetToBeginning();
                componentTweenPosition.enabled = true;
            }
            Resources.UnloadUnusedAssets();
        }
        public static void stopTweenPTag(string strArg)
        {
            GameObject[] FindTagObjects = GameObject.FindGameObjectsWithTag(strArg);
            TweenPosition componentTweenPosition;
            for (int i = 0; i < FindTagObjects.Length; i++)
            {
                componentTweenPosition = FindTagObjects[i].GetComponent<TweenPosition>();
                componentTweenPosition.ResetToBeginning();
                // The tween is reset first and then disabled, which leaves it at its starting
                // state instead of stopping midway.
                componentTweenPosition.enabled = false;
            }
            Resources.UnloadUnusedAssets();
        }
        //Reset fade animation Tag
        public static void resetTweenTag(string strArg)
        {
            GameObject[] FindTagObjects = GameObject.FindGameObjectsWithTag(strArg);
            TweenAlpha componentTweenAlpha;
            for (int i = 0; i < FindTagObjects.Length; i++)
            {
                componentTweenAlpha = FindTagObjects[i].GetComponent<TweenAlpha>();
                componentTweenAlpha.ResetToBeginning();
            }
            Resources.UnloadUnusedAssets();
        }
        public static void resetReverseTweenTag(string strArg)
        {
            GameObject[] FindTagObjects = GameObject.FindGameObjectsWithTag(strArg);
            TweenAlpha componentTweenAlpha;
            for (int i = 0; i < FindTagObjects.Length; i++)
            {
                componentTweenAlpha = FindTagObjects[i].GetComponent<TweenAlpha>();
                // Unlike resetTweenTag, this neither resets nor changes the enabled flag. It only
                // calls PlayReverse on each component.
                componentTweenAlpha.PlayReverse();
            }
            Resources.UnloadUnusedAssets();
        }
        public static void setPlayForwardTweenTag(string strArg)
        {
            GameObject[] FindTagObjects = GameObject.FindGameObjectsWithTag(strArg);
            TweenAlpha componentTweenAlpha;
            for (int i = 0; i < FindTagObjects.Length; i++)
            {
                componentTweenAlpha = FindTagObjects[i].GetComponent<TweenAlpha>();
                componentTweenAlpha.PlayForward();
            }
            Resources.UnloadUnusedAssets();
        }


        public static void _InstantiateObjectSDestroy<T>(ref T TargetClass)
        {
            // Reads the public properties of the runtime type, not of T, so properties declared
            // only on a subclass are included.
            PropertyInfo[] Properties = TargetClass.GetType().GetProperties();
            foreach (PropertyInfo Property in Properties)
            {
                if ((null != Property.GetValue(TargetClass, null)))
                {
                    // The check uses the exact declared type, so a property typed as a base type
                    // that holds a GameObject is nulled but not destroyed.
                    if (typeof(GameObject) == Property.PropertyType)
                    {
                        if (null != Property)
                        {
                            Destroy(Property.GetValue(TargetClass, null) as GameObject);
                        }
                    }
                    // Every property with a non-null value is cleared, not just GameObject ones,
                    // so each of them must have a setter.
                    Property.SetValue(TargetClass, null, null);
                }
            }
        }

        //battle manager.btnMng
        //BtnMng Setting
        public static void setBm(ref GameObject goTarget, string strFuncName, MyDT.EnumBtnTarget BtnTarget = MyDT.EnumBtnTarget.SceneManager, string[] strArrArg = null, bool bWait = false)
        {
            // The parameters are passed by ref, so the resets at the end of setBmExec only clear
            // setBm's own copies.
            setBmExec(ref goTarget, ref strFuncName, ref BtnTarget, ref strArrArg, ref bWait);
        }
        public static void setBmExec(ref GameObject goTarget,
        ref string strFuncName, ref EnumBtnTarget BtnTarget, ref string[] strArrArg, ref bool bWait)
        {
            // A null function name leaves the component untouched.
            if (null == strFuncName)
                return;
            // The target must have a BtnMng component, or the following assignments throw.
            BtnMng componentBtnMng = goTarget.GetComponent<BtnMng>();
            componentBtnMng.strFuncName = strFuncName;
            componentBtnMng.BtnTarget = BtnTarget;
            if (null != strArrArg)
                componentBtnMng.strArrArg = strArrArg;
            else
                componentBtnMng.strArrArg = new string[] { };
            componentBtnMng.bWait = bWait;
            componentBtnMng = null;
            // Because these parameters are ref, these assignments write null and false back into
            // the caller's variables. BtnTarget is not reset.
            strFuncName = null;
            strArrArg = null;
            bWait = false;
        }
    }
}

public enum MovieAdsStatus
{
    Finished,
    Failed,
    Started
}
public enum StatusPurchase
{
    Init,
    /// <summary>
    /// Pending shares the value 0 with Init, so comparisons cannot tell the two apart. Fail and
    /// Success are 1 and 2.
    /// </summary>
    Pending = Init,
    Fail,
    Success,
}
