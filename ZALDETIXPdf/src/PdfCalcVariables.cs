/*
 * Holds the ACP engine's method flags and concrete values for the report; the parameterless
 * constructor gives false method flags and zero values for the ZALNERIA path.
 */
namespace ZALDETIX.Pdf
{
	public class PdfCalcVariables
	{
		public bool methodA { get; set; }
		public bool methodB { get; set; }
		public bool methodC { get; set; }
		public double fck;
		public double realFck;
		public double fckcube;
		public double realFckcube;
		public double gammanrkc;
		public double gammanrkp;
		public double k1;
		public double l;
		public double m0rks;
		public double psic;
		public double tRk;
		public double tRkucr;

		public PdfCalcVariables()
		{
			this.methodA = this.methodB = this.methodC = false;
		}

		public PdfCalcVariables(ZALNERIA.ACP.Calculate.Calculate inputCalcData)
		{
			// methodA holds only when none of method B, method C or a prestressed slab applies.
			this.methodA = (!inputCalcData.methodB && !inputCalcData.methodC && !inputCalcData.isPrestressedSlab);
			this.methodB = inputCalcData.methodB;
			this.methodC = inputCalcData.methodC;
			this.fckcube = inputCalcData.fckcube;
			this.fck = inputCalcData.fck;
			this.gammanrkc = inputCalcData.gammanrkc;
			this.gammanrkp = inputCalcData.gammanrkp;
			this.k1 = inputCalcData.k1;
			this.tRk = inputCalcData.tRk;
			this.tRkucr = inputCalcData.tRkucr;
			this.psic = inputCalcData.psic;
			this.m0rks = inputCalcData.m0rks;
			// l is the sum e1 + a3; for example, 40 and 10 give 50.
			this.l = inputCalcData.e1 + inputCalcData.a3;
		}
	}
}
