/*
 * Plain data holder that pairs a rewardId with a priority and has no behavior.
 */
namespace Common
{
	public class ClearRewardHash
	{
		public int rewardId;
		public int priority;
	}
}
