/*
 * Drives a flame effect made of four particle systems (light, two small lights and sparks) that
 * share a "_TintColor" material property. The color arrays hold two presets, index 0 for normal
 * and index 1 for less. The Play methods snap the colors to one preset and set a state that Update
 * uses to fade them toward the other preset, and each fade ends when the main light color is close
 * enough. Other public methods set the flame's position and light scale, or switch the particle
 * force, velocity and spark emission between idle and run presets. Init sets up the normal colors,
 * idle particles and zero scale.
 */
using UnityEngine;
using System;

namespace Game54
{
    public class Flame_Anim : MonoBehaviour
    {
        /// <summary>
        /// Cached vectors that the setters change and write back whole. The scale methods add to or
        /// subtract from this cache rather than reading the transform.
        /// </summary>
        Vector3 m_Flame_Pos = new Vector3(0, 0, 0);
        Vector3 m_Flame_Light_Scale = new Vector3(0, 0, 0);

        /// <summary>
        /// Idle means no fade is running. Magic_Normal fades toward preset 0 and Magic_Less fades
        /// toward preset 1.
        /// </summary>
        public enum enuFlameStep
        {
            Idle,
            Magic_Normal,
            Magic_Less,
        }
        public enuFlameStep m_eFlameStep = enuFlameStep.Idle;

        /// <summary>
        /// Tracks which preset was last requested, so PlayMagicColor_Normal does nothing unless a
        /// Less fade was requested before it.
        /// </summary>
        public bool m_isNormal = true;

        public Transform m_Flame;
        public Transform m_Flame_Light;

        /// <summary>
        /// Fraction of the remaining color gap closed each frame by the fades. A value of 0 would
        /// leave the colors where they are.
        /// </summary>
        public float m_fVelc;

        /// <summary>
        /// Each array needs at least two entries: [0] is the normal tint and [1] is the less tint.
        /// </summary>
        public Color[] m_Light_Color_State;
        public Color[] m_Light_Small_Color_State;
        public Color[] m_Light_Small_1_Color_State;
        public Color[] m_Spark_Color_State;

        /// <summary>
        /// Current tints that Update blends from. They have to be in step with the materials, which
        /// is why each snap writes both.
        /// </summary>
        Color m_Light_Color = new Color(0f, 0f, 0f, 0f);
        Color m_Light_Small_Color = new Color(0f, 0f, 0f, 0f);
        Color m_Light_Small_1_Color = new Color(0f, 0f, 0f, 0f);
        Color m_Spark_Color = new Color(0f, 0f, 0f, 0f);

        public UIUnityRenderer m_rFlame_Light;
        public ParticleSystem m_pFlame_Light;
        /// <summary>
        /// Two-entry presets for the particle helpers: [0] is passed as the per-axis constant max
        /// and [1] as the constant min.
        /// </summary>
        public Vector3[] m_ParticleForce_Light_Idle;
        public Vector3[] m_ParticleForce_Light_Run;
        public Vector3[] m_ParticleVelocity_Light_Idle;
        public Vector3[] m_ParticleVelocity_Light_Run;

        public UIUnityRenderer m_rFlame_Light_Small;
        public ParticleSystem m_pFlame_Light_Small;
        public Vector3[] m_ParticleForce_Light_Small_Idle;
        public Vector3[] m_ParticleForce_Light_Small_Run;

        public UIUnityRenderer m_rFlame_Light_Small_1;
        public ParticleSystem m_pFlame_Light_Small_1;
        public Vector3[] m_ParticleForce_Light_Small_1_Idle;
        public Vector3[] m_ParticleForce_Light_Small_1_Run;

        public UIUnityRenderer m_rFlame_Spark;
        public ParticleSystem m_pFlame_Spark;
        public Vector3[] m_ParticleForce_Spark_Idle;
        public Vector3[] m_ParticleForce_Spark_Run;

        /// <summary>
        /// Each fade step moves the current color a fixed fraction toward the target. For example,
        /// with m_fVelc 0.1 a gap of 1.0 becomes 0.9, then 0.81, so about 30 frames bring it under
        /// 0.03.
        /// </summary>
        void Update()
        {
            switch(m_eFlameStep)
            {
                case enuFlameStep.Magic_Normal:
                    {
                        m_Light_Color = Color.Lerp(m_Light_Color, m_Light_Color_State[0], m_fVelc);
                        m_rFlame_Light.material.SetColor("_TintColor", m_Light_Color);

                        m_Light_Small_Color = Color.Lerp(m_Light_Small_Color, m_Light_Small_Color_State[0], m_fVelc);
                        m_rFlame_Light_Small.material.SetColor("_TintColor", m_Light_Small_Color);

                        m_Light_Small_1_Color = Color.Lerp(m_Light_Small_1_Color, m_Light_Small_1_Color_State[0], m_fVelc);
                        m_rFlame_Light_Small_1.material.SetColor("_TintColor", m_Light_Small_1_Color);

                        m_Spark_Color = Color.Lerp(m_Spark_Color, m_Spark_Color_State[0], m_fVelc);
                        m_rFlame_Spark.material.SetColor("_TintColor", m_Spark_Color);

                        // Only the main light color is tested. When it is close, all four
                        // materials are set exactly to their targets, even if the other three are
                        // still further off.
                        if (IsEqual(m_Light_Color, m_Light_Color_State[0]))
                        {
                            m_rFlame_Light.material.SetColor("_TintColor", m_Light_Color_State[0]);
                            m_rFlame_Light_Small.material.SetColor("_TintColor", m_Light_Small_Color_State[0]);
                            m_rFlame_Light_Small_1.material.SetColor("_TintColor", m_Light_Small_1_Color_State[0]);
                            m_rFlame_Spark.material.SetColor("_TintColor", m_Spark_Color_State[0]);
                            m_eFlameStep = enuFlameStep.Idle;
                        }
                    }
                    break;
                case enuFlameStep.Magic_Less:
                    {
                        m_Light_Color = Color.Lerp(m_Light_Color, m_Light_Color_State[1], m_fVelc);
                        m_rFlame_Light.material.SetColor("_TintColor", m_Light_Color);

                        m_Light_Small_Color = Color.Lerp(m_Light_Small_Color, m_Light_Small_Color_State[1], m_fVelc);
                        m_rFlame_Light_Small.material.SetColor("_TintColor", m_Light_Small_Color);

                        m_Light_Small_1_Color = Color.Lerp(m_Light_Small_1_Color, m_Light_Small_1_Color_State[1], m_fVelc);
                        m_rFlame_Light_Small_1.material.SetColor("_TintColor", m_Light_Small_1_Color);

                        m_Spark_Color = Color.Lerp(m_Spark_Color, m_Spark_Color_State[1], m_fVelc);
                        m_rFlame_Spark.material.SetColor("_TintColor", m_Spark_Color);

                        if(IsEqual(m_Light_Color, m_Light_Color_State[1]))
                        {
                            m_rFlame_Light.material.SetColor("_TintColor", m_Light_Color_State[1]);
                            m_rFlame_Light_Small.material.SetColor("_TintColor", m_Light_Small_Color_State[1]);
                            m_rFlame_Light_Small_1.material.SetColor("_TintColor", m_Light_Small_1_Color_State[1]);
                            m_rFlame_Spark.material.SetColor("_TintColor", m_Spark_Color_State[1]);
                            m_eFlameStep = enuFlameStep.Idle;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Per-channel tolerance test on red, green and blue only. Alpha is never compared, so a
        /// fade can end while alpha still differs.
        /// </summary>
        bool IsEqual(Color _now,Color _target)
        {
            if (Mathf.Abs(_now.r - _target.r) < 0.03f)
            {
                if (Mathf.Abs(_now.g - _target.g) < 0.03f)
                {
                    if (Mathf.Abs(_now.b - _target.b) < 0.03f)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #region Func
        /// <summary>
        /// Hides the flame and marks it normal. Colors, scale and particle settings are left as
        /// they are until Init.
        /// </summary>
        public void ResetFlame()
        {
            m_isNormal = true;
            m_Flame.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows the flame with normal colors, idle particles and zero light scale, so later
        /// SetFlameScale_Add calls grow it from nothing.
        /// </summary>
        public void Init()
        {
            m_isNormal = true;
            m_Flame.gameObject.SetActive(true);
            MagicColor_Normal();
            ChangeFlameRunState(false);
            SetFlameScale(0, 0, 0);
        }

        /// <summary>
        /// Snaps the current tints and materials to preset 0 without starting a fade.
        /// </summary>
        void MagicColor_Normal()
        {
            m_Light_Color = m_Light_Color_State[0];
            m_rFlame_Light.material.SetColor("_TintColor", m_Light_Color_State[0]);

            m_Light_Small_Color = m_Light_Small_Color_State[0];
            m_rFlame_Light_Small.material.SetColor("_TintColor", m_Light_Small_Color_State[0]);

            m_Light_Small_1_Color = m_Light_Small_1_Color_State[0];
            m_rFlame_Light_Small_1.material.SetColor("_TintColor", m_Light_Small_1_Color_State[0]);

            m_Spark_Color = m_Spark_Color_State[0];
            m_rFlame_Spark.material.SetColor("_TintColor", m_Spark_Color_State[0]);
        }

        /// <summary>
        /// Returns early if already normal, so repeated calls do not restart the fade. Otherwise it
        /// starts from the less preset and fades back to normal.
        /// </summary>
        public void PlayMagicColor_Normal()
        {
            if (m_isNormal)
            {
                return;
            }

            m_Light_Color = m_Light_Color_State[1];
            m_rFlame_Light.material.SetColor("_TintColor", m_Light_Color_State[1]);

            m_Light_Small_Color = m_Light_Small_Color_State[1];
            m_rFlame_Light_Small.material.SetColor("_TintColor", m_Light_Small_Color_State[1]);

            m_Light_Small_1_Color = m_Light_Small_1_Color_State[1];
            m_rFlame_Light_Small_1.material.SetColor("_TintColor", m_Light_Small_1_Color_State[1]);

            m_Spark_Color = m_Spark_Color_State[1];
            m_rFlame_Spark.material.SetColor("_TintColor", m_Spark_Color_State[1]);

            m_isNormal = true;
            m_eFlameStep = enuFlameStep.Magic_Normal;
        }

        /// <summary>
        /// Has no guard, so each call jumps back to the normal preset and restarts the fade toward
        /// less.
        /// </summary>
        public void PlayMagicColor_Less()
        {
            m_Light_Color = m_Light_Color_State[0];
            m_rFlame_Light.material.SetColor("_TintColor", m_Light_Color_State[0]);

            m_Light_Small_Color = m_Light_Small_Color_State[0];
            m_rFlame_Light_Small.material.SetColor("_TintColor", m_Light_Small_Color_State[0]);

            m_Light_Small_1_Color = m_Light_Small_1_Color_State[0];
            m_rFlame_Light_Small_1.material.SetColor("_TintColor", m_Light_Small_1_Color_State[0]);

            m_Spark_Color = m_Spark_Color_State[0];
            m_rFlame_Spark.material.SetColor("_TintColor", m_Spark_Color_State[0]);

            m_isNormal = false;
            m_eFlameStep = enuFlameStep.Magic_Less;
        }

        /// <summary>
        /// Also stores the values in the cached position, which SetFlamePosX keeps z from.
        /// </summary>
        public void SetFlamePos(float _x, float _y, float _z)
        {
            m_Flame_Pos.x = _x;
            m_Flame_Pos.y = _y;
            m_Flame_Pos.z = _z;
            m_Flame.localPosition = m_Flame_Pos;
        }

        /// <summary>
        /// Places x at a step along a row and fixes y, leaving z from the last set position. For
        /// example, _posX -300, _perSegment 60 and _value 2 give x = -180.
        /// </summary>
        public void SetFlamePosX(float _posX, float _perSegment, float _value)
        {
            m_Flame_Pos.x = _posX + (_perSegment * _value);
            m_Flame_Pos.y = -266;
            m_Flame.localPosition = m_Flame_Pos;
        }

        /// <summary>
        /// Sets the cached scale outright. The Add and Less methods then change it by steps from
        /// this value.
        /// </summary>
        public void SetFlameScale(float _x, float _y, float _z)
        {
            m_Flame_Light_Scale.x = _x;
            m_Flame_Light_Scale.y = _y;
            m_Flame_Light_Scale.z = _z;
            m_Flame_Light.localScale = m_Flame_Light_Scale;
        }

        /// <summary>
        /// Adds to the cached scale, so any scale written to the transform elsewhere is overwritten
        /// by the next call.
        /// </summary>
        public void SetFlameScale_Add(float _x, float _y, float _z)
        {
            m_Flame_Light_Scale.x += _x;
            m_Flame_Light_Scale.y += _y;
            m_Flame_Light_Scale.z += _z;
            m_Flame_Light.localScale = m_Flame_Light_Scale;
        }

        /// <summary>
        /// Subtracts from the cached scale with no lower limit, so repeated calls can make the
        /// scale negative.
        /// </summary>
        public void SetFlameScale_Less(float _x, float _y, float _z)
        {
            m_Flame_Light_Scale.x -= _x;
            m_Flame_Light_Scale.y -= _y;
            m_Flame_Light_Scale.z -= _z;
            m_Flame_Light.localScale = m_Flame_Light_Scale;
        }

        /// <summary>
        /// Changes the force ranges on all four systems and the velocity range on the main light
        /// only. Sparks get 20 maximum particles and emission 15 for run, or 10 and 8 for idle.
        /// </summary>
        public void ChangeFlameRunState(bool _isRun)
        {
            if (_isRun)
            {
                SetParticleSystem_ForceOverLifeTime(m_pFlame_Light, m_ParticleForce_Light_Run[0], m_ParticleForce_Light_Run[1]);
                SetParticleSystem_VelocityLifeTime(m_pFlame_Light, m_ParticleVelocity_Light_Run[0], m_ParticleVelocity_Light_Run[1]);
                SetParticleSystem_ForceOverLifeTime(m_pFlame_Light_Small, m_ParticleForce_Light_Small_Run[0], m_ParticleForce_Light_Small_Run[1]);
                SetParticleSystem_ForceOverLifeTime(m_pFlame_Light_Small_1, m_ParticleForce_Light_Small_1_Run[0], m_ParticleForce_Light_Small_1_Run[1]);
                SetParticleSystem_ForceOverLifeTime(m_pFlame_Spark, m_ParticleForce_Spark_Run[0], m_ParticleForce_Spark_Run[1]);
                SetParticleSystem_MaxParticles(m_pFlame_Spark, 20);
                SetParticleSystem_Emission(m_pFlame_Spark, 15);
            }
            else
            {
                SetParticleSystem_ForceOverLifeTime(m_pFlame_Light, m_ParticleForce_Light_Idle[0], m_ParticleForce_Light_Idle[1]);
                SetParticleSystem_VelocityLifeTime(m_pFlame_Light, m_ParticleVelocity_Light_Idle[0], m_ParticleVelocity_Light_Idle[1]);
                SetParticleSystem_ForceOverLifeTime(m_pFlame_Light_Small, m_ParticleForce_Light_Small_Idle[0], m_ParticleForce_Light_Small_Idle[1]);
                SetParticleSystem_ForceOverLifeTime(m_pFlame_Light_Small_1, m_ParticleForce_Light_Small_1_Idle[0], m_ParticleForce_Light_Small_1_Idle[1]);
                SetParticleSystem_ForceOverLifeTime(m_pFlame_Spark, m_ParticleForce_Spark_Idle[0], m_ParticleForce_Spark_Idle[1]);
                SetParticleSystem_MaxParticles(m_pFlame_Spark, 10);
                SetParticleSystem_Emission(m_pFlame_Spark, 8);
            }
        }
        #endregion

        #region Local_Func
        /// <summary>
        /// Particle modules are struct handles, so writing through the local copy changes the
        /// particle system itself.
        /// </summary>
        private void SetParticleSystem_MaxParticles(ParticleSystem _ps, int _count)
        {
            var main = _ps.main;
            main.maxParticles = _count;
        }

        /// <summary>
        /// The rate curve is a struct, so it is read, changed and assigned back. Only its
        /// constantMax is changed.
        /// </summary>
        private void SetParticleSystem_Emission(ParticleSystem _ps, float _rate)
        {
            var emission = _ps.emission;
            var rat = emission.rateOverTime;
            rat.constantMax = _rate;
            emission.rateOverTime = rat;
        }

        /// <summary>
        /// Each axis curve is a struct copy, so the x, y and z curves are edited and assigned back
        /// to the module, or the change would be lost.
        /// </summary>
        private void SetParticleSystem_ForceOverLifeTime(ParticleSystem _ps, Vector3 _MaxConstant, Vector3 _MinConstant)
        {
            var forceOverLifetime = _ps.forceOverLifetime;
            var vX = forceOverLifetime.x;
            var vY = forceOverLifetime.y;
            var vZ = forceOverLifetime.z;
            vX.constantMax = _MaxConstant.x;
            vY.constantMax = _MaxConstant.y;
            vZ.constantMax = _MaxConstant.z;

            vX.constantMin = _MinConstant.x;
            vY.constantMin = _MinConstant.y;
            vZ.constantMin = _MinConstant.z;

            forceOverLifetime.x = vX;
            forceOverLifetime.y = vY;
            forceOverLifetime.z = vZ;
        }

        /// <summary>
        /// Same copy, edit and write-back pattern as the force helper, applied to velocity over
        /// lifetime.
        /// </summary>
        private void SetParticleSystem_VelocityLifeTime(ParticleSystem _ps, Vector3 _MaxConstant, Vector3 _MinConstant)
        {
            var velocityOverLifetime = _ps.velocityOverLifetime;
            var vX = velocityOverLifetime.x;
            var vY = velocityOverLifetime.y;
            var vZ = velocityOverLifetime.z;
            vX.constantMax = _MaxConstant.x;
            vY.constantMax = _MaxConstant.y;
            vZ.constantMax = _MaxConstant.z;

            vX.constantMin = _MinConstant.x;
            vY.constantMin = _MinConstant.y;
            vZ.constantMin = _MinConstant.z;

            velocityOverLifetime.x = vX;
            velocityOverLifetime.y = vY;
            velocityOverLifetime.z = vZ;
        }

        #endregion
    }
}
