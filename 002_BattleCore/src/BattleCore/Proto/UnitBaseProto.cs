/*
 * Holds one unit's base stats as a plain mutable record. Private backing fields, each hidden from
 * the debugger, sit behind get/set properties that read and write the field directly with no
 * checks. Two public collections complete the record and are created empty with the object.
 * Nothing in the class computes, validates or combines values, so anything it holds is exactly
 * what the last caller wrote.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace BattleCore.Proto
{
    /// <summary>
    /// A new instance has every int at 0, Name null and IsRigid false until something assigns them;
    /// the class itself fills in no values.
    /// </summary>
    public class UnitBaseProto
    {
        /// <summary>
        /// Each backing field carries DebuggerBrowsable Never, so debugger variable windows show
        /// only the public properties instead of listing every value twice.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _name;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _attackType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _attack;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _defence;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _magic;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _magicDef;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _crit;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _critMult;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _dodge;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _speed;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _hp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _hpRecovery;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _moraleRecovery;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _attackAddHp;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _attackAddMorale;
        /// <summary>
        /// The five growth values match Hp, Attack, Defence, Magic and MagicDef by name only;
        /// nothing in this class applies a growth value to its base stat.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _hpGrowth;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _attackGrowth;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _defenceGrowth;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _magicGrowth;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _magicDefGrowth;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _basicPosition;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _positionType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _bulletSpeed;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _attackTime;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _range;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _touchVolume;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _atkVolume;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _isRigid;
    
        /// <summary>
        /// This is a public field rather than a property, so every caller reads and mutates this
        /// one list instance. It keeps insertion order and allows the same id more than once, and
        /// it is never null unless someone assigns null to it.
        /// </summary>
        public List<int> AtkAnimationList = new List<int>();
        /// <summary>
        /// This is also a public field that starts empty. Adding an id that is already present
        /// changes nothing and Add returns false, and callers should not rely on enumeration order.
        /// </summary>
        public HashSet<int> StarAttributeSet = new HashSet<int>();

        /// <summary>
        /// Every property below passes straight through to its field with no range check, so
        /// negative or oversized values are stored as given and any limits belong to the code that
        /// sets them.
        /// </summary>
        public int Id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        public int AttackType
        {
            get { return this._attackType; }
            set { this._attackType = value; }
        }

        public int Attack
        {
            get { return this._attack; }
            set { this._attack = value; }
        }

        public int Defence
        {
            get { return this._defence; }
            set { this._defence = value; }
        }

        public int Magic
        {
            get { return this._magic; }
            set { this._magic = value; }
        }

        public int MagicDef
        {
            get { return this._magicDef; }
            set { this._magicDef = value; }
        }

        public int Crit
        {
            get { return this._crit; }
            set { this._crit = value; }
        }

        public int CritMult
        {
            get { return this._critMult; }
            set { this._critMult = value; }
        }

        public int Dodge
        {
            get { return this._dodge; }
            set { this._dodge = value; }
        }

        public int Speed
        {
            get { return this._speed; }
            set { this._speed = value; }
        }

        public int Hp
        {
            get { return this._hp; }
            set { this._hp = value; }
        }

        public int HpRecovery
        {
            get { return this._hpRecovery; }
            set { this._hpRecovery = value; }
        }

        public int MoraleRecovery
        {
            get { return this._moraleRecovery; }
            set { this._moraleRecovery = value; }
        }

        public int AttackAddHp
        {
            get { return this._attackAddHp; }
            set { this._attackAddHp = value; }
        }

        public int AttackAddMorale
        {
            get { return this._attackAddMorale; }
            set { this._attackAddMorale = value; }
        }

        public int HpGrowth
        {
            get { return this._hpGrowth; }
            set { this._hpGrowth = value; }
        }

        public int AttackGrowth
        {
            get { return this._attackGrowth; }
            set { this._attackGrowth = value; }
        }

        public int DefenceGrowth
        {
            get { return this._defenceGrowth; }
            set { this._defenceGrowth = value; }
        }

        public int MagicGrowth
        {
            get { return this._magicGrowth; }
            set { this._magicGrowth = value; }
        }

        public int MagicDefGrowth
        {
            get { return this._magicDefGrowth; }
            set { this._magicDefGrowth = value; }
        }

        public int BasicPosition
        {
            get { return this._basicPosition; }
            set { this._basicPosition = value; }
        }

        public int PositionType
        {
            get { return this._positionType; }
            set { this._positionType = value; }
        }

        public int BulletSpeed
        {
            get { return this._bulletSpeed; }
            set { this._bulletSpeed = value; }
        }

        public int AttackTime
        {
            get { return this._attackTime; }
            set { this._attackTime = value; }
        }

        public int Range
        {
            get { return this._range; }
            set { this._range = value; }
        }

        public int TouchVolume
        {
            get { return this._touchVolume; }
            set { this._touchVolume = value; }
        }

        public int AtkVolume
        {
            get { return this._atkVolume; }
            set { this._atkVolume = value; }
        }

        public bool IsRigid
        {
            get { return this._isRigid; }
            set { this._isRigid = value; }
        }
    }
}
