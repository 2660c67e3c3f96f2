/*
 * Names five battle scenes and a tutorial scene as compile-time string constants, which are
 * inlined into any code that uses them.
 */
namespace Telsafen.Kepler.Client.Storage
{
    public class LevelsNames
    {
        public const string BattleSceneName = "BattleOne";
        public const string BattleSceneTwoName = "BattleTwo";
        public const string BattleSceneThreeName = "BattleThree";
        public const string BattleSceneFourName = "BattleFour";
        public const string BattleSceneFiveName = "BattleFive";
        public const string TutorialSceneName = "TutorialScene";
    }
}
