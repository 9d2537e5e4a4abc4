using UnityEngine;
using Zenject;

namespace Lanvania.Mercury.MazelCannon {
	public class Upgrade:MonoBehaviour {
		[Inject]
		IStudentData _studentData;

		[Inject]
		MazelCannonData _mazelCannonData;

		public MazelCannonUpgrade Name;
		public int Rank;

		public int [] Prices;

		public int Maxranks;
		int _costIndex{
			get{
				// Ranks beyond the price list reuse the last price; ranks 0 and 1 both map to
				// Prices[0].
				if(Rank-1>=Prices.Length){
					return Prices.Length-1;
				}
				if(Rank==0){
					return 0;
					
				}
				else{
					
					return Rank-1;
				}
			}
		}
		public int Cost{
			get{
				return Prices[_costIndex];
			}
		}
		public int LevelRequirement;

		/// <summary>
		/// True while the next rank can be bought: the upgrade is below Maxranks and the student has its level
		/// requirement and the booster bits for the next rank's price.
		/// </summary>
		public bool Purchasable{
			get{
				return Rank<Maxranks && _studentData.Level>=LevelRequirement && _studentData.BoosterBits>=Prices[Mathf.Min(Rank, Prices.Length-1)];
			}
		}

		public virtual void Start(){
			Load();
		}

		public virtual void Buy (bool loading = false)
		{
			// A press that is not Purchasable buys nothing.
			if(!loading && !Purchasable){
				return;
			}
			// Rank rises before Cost is read, so buying rank 1 charges Prices[0].
			Rank++;
			// A load restores a saved rank: it is not charged or saved again.
			if(loading){
				return;
			}
			_studentData.RemoveBoosterBits(Cost);
			Save();
		}

		public void Save(){
			_mazelCannonData.SaveUpgrade(this);
		}

		public void Load(){
			var rank = _mazelCannonData.GetRank(Name);
			if(rank <=0){
				return;
			}
			for(var i = 0; i < rank; i++){
				Buy(true);
			}
		}

	}
}
