/*
 * Global tuning values and transform paths for character, board, camera and UI code. They are
 * static, non-readonly fields, so any script can read them and change them at runtime. One
 * property exposes the post-collision velocity loss ratio, and another holds a settable camera
 * rotation flag.
 */
using UnityEngine;

namespace CommonContainer
{
    public static class Constants
    {
        public static string JumpPlatformName = "feitai";
        /// <summary>
        /// The path to the board includes BoardParentPath as its prefix, so both paths must be
        /// edited together.
        /// </summary>
        public static string BoardPath = "Bip001/Dummy001/huaban";
        public static string BoardParentPath = "Bip001/Dummy001";
        public static string MainMenuSceneMgrName = "MainMenuSceneMgr";

        //角色碰到这个高度的物体时会发生弹跳
        public static float minBounceVelocity = 10f;

        //角色距离地高度大于这个值时就会保持一个调整姿势的状态
        public static float minAjustPostureHeight = 2f;

        //角色处于空中，并向上跳的速度超过这个值时，会进入ground2Air姿势
        public static float ground2AirHeight = 1f;

        //角色高度距地超过这个值时就可以使用skill
        public static float minSkillHeight = 4f;

        //角色在空中倒立的最小角度
        public static float minFallOverAngle = 90f;

        //模型初始的朝向
        public static Quaternion InnerObjInitialRotation = Quaternion.Euler(0,-90,0);

        public static Vector3 InnerObjInitialPosition = Vector3.zero;

        public static Quaternion RealModelInitialRotation = Quaternion.identity;

        public static Vector3 RealModelInitialPosition = new Vector3(0, -0.8f, 0);

        public static float JoystickNoneAngle = -200f;

        public static float collidingDuration = 1f;

        public static float velocityLossRatioAfterColliding = 0.5f;

        /// <summary>
        /// Returns the field above, so changing that field changes what this property reports.
        /// </summary>
        public static float VelocityLossRatioAfterColliding
        {
            get {

                return velocityLossRatioAfterColliding;
            }
        }

        /// <summary>
        /// Being a static field, it is not persisted, so it starts false on each launch.
        /// </summary>
        public static bool dailyBonusShownOnEnterGame = false;

        /// <summary>
        /// As an auto property it starts false until a script sets it.
        /// </summary>
        public static bool CameraRotateAlongCharacter
        {
            get;
            set;
        }
		
		public static float fallDownBounceForce = 150;

        public static float maxClimbGradient = 30;

        public static float gameTimeScaleWhileSkilling = 0.5f;
    }
}
