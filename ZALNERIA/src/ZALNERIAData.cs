/*
 * Flattens the nested Datafile into flat lists, one per kind of child record, using SelectMany;
 * each list holds the children of all parents, concatenated in parent order, with duplicates kept.
 */
using System.Collections.Generic;
using System.Linq;
using MU.Data;
namespace ZALNERIA
{
    public class ZALNERIAData
    {
        public List<Anchor> anchors;
        public List<AnchorBaseMaterial> anchorBaseMaterials;
        public List<AnchorBulk_Strenght> anchorBulk_Strengths;
        public List<AnchorMatrix> anchorMatrix;
        public List<Assortment> assortments;
        public List<BaseMaterial> baseMaterials;
        public List<Bulk_Strenght> bulkStrenghts;
        public List<Family> families;
        public List<FamilyBaseMaterial> familyBaseMaterials;
        public List<HelpItems> helpItems;
        public List<Temperature> temperatures;

        public string filepath;
        public string datafileversion;

        public ZALNERIAData(Datafile datafile)
        {
            // This is the same list instance as the datafile's, not a copy; a null child list in
            // any parent makes construction throw.
            baseMaterials = datafile.basematerials;
            // For example, base materials with 3 and 2 bulk strengths give a five-entry list.
            bulkStrenghts = datafile.basematerials.SelectMany(x => x.bulkstrenghts).ToList();

            families = datafile.families;
            familyBaseMaterials = families.SelectMany(x => x.basematerials).ToList();
            temperatures = families.SelectMany(x => x.temperatures).ToList();


            // Anchors come from every family and must be gathered before the three anchor-derived
            // lists below; anchorMatrix starts empty, and filepath and datafileversion stay null
            // here.
            anchors = datafile.families.SelectMany(x => x.anchors).ToList(); ;
            anchorBaseMaterials = anchors.SelectMany(x => x.basematerials).ToList();
            anchorBulk_Strengths = anchors.SelectMany(x => x.bulkstrengths).ToList();
            anchorMatrix = new List<AnchorMatrix>();
            assortments = anchors.SelectMany(x => x.assortments).ToList();

            helpItems = datafile.helpItems;
        }
    }
}
