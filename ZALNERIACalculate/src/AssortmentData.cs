/*
 * Copies an assortment's id and its tfix minimum and maximum out of family.Anchor.Assortment when
 * constructed. A null family, Anchor or Assortment throws NullReferenceException there.
 */
using MU.Data;

namespace ZALNERIA.Calculate
{
    public class AssortmentData
    {
        public int id;
        public double tfixmax;
        public double tfixmin;

        public AssortmentData(Family family)
        {
            ResetVars();
            PopulateCalcAssortment(family);
        }

        public void ResetVars()
        {
            id = 0;            
            tfixmax = tfixmin = 0;
        }

        private void PopulateCalcAssortment(Family family)
        {
            id = family.Anchor.Assortment.ID;                
            tfixmin = family.Anchor.Assortment.Tfixmin;                
            tfixmax = family.Anchor.Assortment.Tfixmax;                
        }
    }
}
