/*
 * Carries the anchor values shown in the report, filled in two stages. First, one constructor per
 * calculation engine copies the engine's computed values; the two read different sources and fill
 * different subsets. Gamma factors, mrks, gsmin1, gsmin2, D and Dv come only from ZALNERIA, while
 * h1, hmin, anchorType, ccrnp, scrnp, k, heff and scrn come only from ACP. Then
 * PopulateAnchorStaticData adds catalogue names, size, reference and dimensions. Any field that
 * the chosen path does not set keeps its default of zero or null.
 */
using MU.Data;
using ZALNERIA.Calculate;

namespace ZALDETIX.Pdf
{
	public class PdfAnchor
	{
		private ZALNERIA.ACP.Calculate.Calculate inputCalcData;
		// Anchor Data
		public string name { get; set; }
		public string approval { get; set; }
		public string size { get; set; }
		public string reference { get; set; }
		public double dnom { get; set; }
		public double d0 { get; set; }
		public double h1 { get; set; }
		public double hnom { get; set; }
		public double hef { get; set; }
		public double df { get; set; }
		public double tfix { get; set; }
		public double SW { get; set; }
		public double tinst { get; set; }
		public double useCategory { get; set; }
		public double minStudL { get; set; }
		public string anchorType { get; set; }
		public string assessment { get; set; }
		public double tensGammaMs { get; set; }
		public double tensGammaMc { get; set; }
		public double shearGammaMs { get; set; }
		public double shearGammaMc { get; set; }
		public double nrks { get; set; }
		public double nrkp { get; set; }
		public double vrks { get; set; }
		public double ccrn { get; set; }
		public double fckcube { get; set; }
		public double smin { get; set; }
		public double smin1 { get; set; }
		public double smin2 { get; set; }
		public double gsmin1 { get; set; }
		public double gsmin2 { get; set; }
		public double cmin { get; set; }
		public double tfixmin { get; set; }
		public double tfixmax { get; set; }
		public double mrks { get; set; }
		public double gammaMs { get; set; }
		public double gammamaterial { get; set; }
		public double D { get; set; }
		public double Dv { get; set; }
		public double frk { get; set; }
		public double hmin { get; set; }
		public double scrnp { get; set; }
		public double k { get; set; }
		public double ccrnp { get; set; }
		public double heff { get; set; }
		public double scrn { get; set; }

		/// <summary>
		/// For the ZALNERIA engine, values are read from inputCalc.anchorData.
		/// </summary>
		public PdfAnchor(Calculate inputCalc)
		{
#region assessment
			// Anchor Assessment
			this.assessment = inputCalc.anchorData.assessment;
#endregion
#region tensGammaMs
			// Most Stressed Ancho Safety Factors
			this.tensGammaMs = inputCalc.anchorData.tensGammaMs;
#endregion
#region tensGammaMc
			this.tensGammaMc = inputCalc.anchorData.tensGammaMc;
#endregion
#region shearGammaMs
			this.shearGammaMs = inputCalc.anchorData.shearGammaMs;
#endregion
#region shearGammaMc
			this.shearGammaMc = inputCalc.anchorData.shearGammaMc;
#endregion
#region nrks
			this.nrks = inputCalc.anchorData.nrks;
#endregion
#region nrkp
			this.nrkp = inputCalc.anchorData.nrkp;
#endregion
#region vrks
			this.vrks = inputCalc.anchorData.vrks;
#endregion
#region ccrn
			this.ccrn = inputCalc.anchorData.ccrn;
#endregion
#region smin
			this.fckcube = inputCalc.anchorData.fckcube;
			this.smin = inputCalc.anchorData.smin;
			// smin1 and smin2 come from the anchor's base-material entry and are set only when
			// that entry exists; otherwise they stay at zero. gsmin1 and gsmin2 below are read
			// from the anchor data itself, so the two pairs can differ.
			if (inputCalc.anchorData.anchorBaseMaterial != null)
			{
				this.smin1 = inputCalc.anchorData.anchorBaseMaterial.gsmin1;
				this.smin2 = inputCalc.anchorData.anchorBaseMaterial.gsmin2;
			}
			this.gsmin1 = inputCalc.anchorData.gsmin1;
			this.gsmin2 = inputCalc.anchorData.gsmin2;
#endregion
#region cmin
			this.cmin = inputCalc.anchorData.cmin;
#endregion
#region tfixmin
			this.tfixmin = inputCalc.anchorData.tfixmin;
#endregion
#region tfixmax
			this.tfixmax = inputCalc.anchorData.tfixmax;
#endregion
#region mrks
			this.mrks = inputCalc.anchorData.mrks;
#endregion
#region gammaMs
			this.gammaMs = inputCalc.anchorData.gammaMs;
#endregion
#region gammamaterial
			this.gammamaterial = inputCalc.anchorData.gammamaterial;
#endregion
#region D
			this.D = inputCalc.anchorData.D;
#endregion
#region Dv
			this.Dv = inputCalc.anchorData.dv;
#endregion
#region frk
			// A negative material ID sets frk to zero without reading anchorBulk_Strenght; an ID
			// of zero or above takes its frk.
			if (inputCalc.projectData.material.materialID >= 0)
				this.frk = inputCalc.anchorData.anchorBulk_Strenght.frk;
			else
				this.frk = 0;
#endregion
		}

		/// <summary>
		/// For the ACP engine, values are read straight off the calculation object rather than from
		/// a nested anchor data object.
		/// </summary>
		public PdfAnchor(ZALNERIA.ACP.Calculate.Calculate inputCalc)
		{
#region assessment
			// Anchor Assessment
			this.assessment = inputCalc.anchorType;
#endregion
#region h1
			this.h1 = inputCalc.h1;
#endregion
#region nrks
			this.nrks = inputCalc.nrks;
#endregion
#region nrkp
			this.nrkp = inputCalc.nrkp;
#endregion
#region vrks
			this.vrks = inputCalc.vrks;
#endregion
#region ccrn
			this.ccrn = inputCalc.ccrn;
#endregion
#region smin
			this.fckcube = inputCalc.fckcube;
			this.smin = inputCalc.smin;
			// As in the other constructor, smin1 and smin2 stay at zero when the base-material
			// entry is absent.
			if (inputCalc.anchorBaseMaterial != null)
			{
				this.smin1 = inputCalc.anchorBaseMaterial.gsmin1;
				this.smin2 = inputCalc.anchorBaseMaterial.gsmin2;
			}
#endregion
#region cmin
			this.cmin = inputCalc.cmin;
#endregion
#region tfixmin
			this.tfixmin = inputCalc.tfixmin;
#endregion
#region tfixmax
			this.tfixmax = inputCalc.tfixmax;
#endregion
#region frk
			// Same rule as the other constructor: frk is zero for a negative material ID.
			if (inputCalc.projectData.material.materialID >= 0)
				this.frk = inputCalc.anchorBulk_Strenght.frk;
			else
				this.frk = 0;
#endregion
#region hmin
			this.hmin = inputCalc.hmin;
#endregion
#region
			// assessment above and anchorType here both take the engine's anchorType.
			this.anchorType = inputCalc.anchorType;
#endregion
#region
			this.ccrnp = inputCalc.ccrNp;
#endregion
#region
			this.scrnp = inputCalc.scrNp;
#endregion
#region
			// k takes the engine's k3 value.
			this.k = inputCalc.k3;
#endregion
#region
			this.heff = inputCalc.heff;
#endregion
#region
			this.scrn = inputCalc.scrn;
#endregion
		}

		/// <summary>
		/// Fills catalogue data that the engines don't carry. hef takes the effective embedment
		/// depth Hef, hnom the nominal Hnom.
		/// </summary>
		public void PopulateAnchorStaticData(Family family, Assortment assortment, MU.Data.Anchor anchor)
		{
			this.name = family.Anchorname;
			this.approval = family.Approval;
			this.size = assortment.Realname;
			this.reference = assortment.Artnr;
			// The catalogue dimensions are cast to double one by one; tfix comes from the
			// assortment, and the rest from the anchor record.
			this.dnom = (double)anchor.Dnom;
			this.d0 = (double)anchor.D0;
			this.hnom = (double)anchor.Hnom;
			this.hef = (double)anchor.Hef;
			this.df = (double)anchor.Df;
			this.tfix = (double)assortment.Tfix;
		}

		/// <summary>
		/// Overload for callers that have only a d0 value: it sets name, approval, size, reference
		/// and d0, and leaves dnom, hnom, hef, df and tfix as they were.
		/// </summary>
		public void PopulateAnchorStaticData(Family family, Assortment assortment, double d0)
		{
			this.name = family.Anchorname;
			this.approval = family.Approval;
			this.size = assortment.Realname;
			this.reference = assortment.Artnr;
			this.d0 = d0;
		}
	}
}
