/*
 * Declares the lookups that fetch these proto records, some by a single id and others by a hero or
 * equipment id paired with a star, rank or skill number. A concrete subclass supplies the storage,
 * and ProtoInst.Cache holds the instance in use.
 */
namespace BattleCore.Proto
{
	public abstract class ProtoCache
	{
		public abstract BasicProto GetBasicProto();
		public abstract HeroSkillProto GetSkillProto(int id);

		public abstract HeroSkillEffectProto GetSkillEffectProto(int id);

		public abstract UnitBaseProto GetUnitBaseProto(int id);

		public abstract AttackOrderProto GetAttackOrderProto(int heroProtoId, int skillNum);

		public abstract HeroStarProto GetHeroStarProto(int heroProtoId, int star);

		public abstract HeroRankProto GetHeroRankProto(int heroProtoId, int rank);

		public abstract HeroTrophiesRankProto GetHeroTrophiesRankProto(int equipId, int equipRank);
	}
}
