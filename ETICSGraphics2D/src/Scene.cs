/*
 * Renders a two-dimensional cross-section of the wall layers with the anchor and lets the user
 * pick its dimension labels. Each UpdateScene call does four things in order. It converts project
 * thicknesses to drawing units by dividing by 20. It draws the anchor, the optional profile and
 * the layered structure. It adds dimension quotes above the layers, and below them for PROFILES,
 * then text labels. Finally it deletes the label textures. DrawScene writes the structure fields
 * that DrawQuote and DrawLabels read, so it must run first, and the value labels stay in
 * pickingLabels so clickOnLabel tests the labels from the latest update.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ETICS.Project;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using CommonData;
using ETICS.Graphics2D.Common;

namespace ETICS.Graphics2D
{
	/// <summary>
	/// Holds its drawing objects for the lifetime of the scene; only the Label objects and their
	/// lists are rebuilt on each update.
	/// </summary>
	public class Scene
	{
        // Dimension of graph is in 1/20 of project values. 
		private const float inputedScaledBy = 20.0f;
		/// <summary>
		/// Its h, ttol, hd, tprofile, height and totalWidth fields are written by DrawScene and
		/// read as layout coordinates by DrawQuote and DrawLabels.
		/// </summary>
		private Structure structure;
		private Quote quote;
		private Anchor anchor;
        private Profile profile;  

		#region For order display
		private List<Label> orderedLabels;          // only used to store id, so the picking labels can be deleted in the last.
		private List<Label> pickingLabels;  
		private List<Label> subLabels;
		#endregion

		#region Labels
		private Label lblH;
		private Label lblHTitle;
		private Label lblTtol;
		private Label lblTtolTitle;
		private Label lblTtolSub;
		private Label lblHd;
		private Label lblHdTitle;
		private Label lblHdSub;
		private Label lblTprofile;
		private Label lblTprofileTitle;
		private Label lblTprofileSub; 

		/// <summary>
		/// Vertical gap in drawing units between the top edge of the structure (height / 2) and the
		/// row of value labels; titles sit one unit above that row.
		/// </summary>
		private float labelDistance = 1f;
		#endregion

		public Scene()
		{
			quote = new Quote(0.8f);
			structure = new Structure();
			anchor = new Anchor();
            profile = new Profile(); 
		}

		/// <summary>
		/// Order matters: DrawScene refreshes the dimensions the other steps lay out against, and
		/// CleanAll must follow DrawLabels because it frees the textures DrawLabels created. Only
		/// the camera's radius, theta and phi are read.
		/// </summary>
		public void UpdateScene(Base projectData, ref Camera camera)
		{
			DrawScene(projectData);
			DrawQuote(projectData);
			DrawLabels(projectData, ref camera);
			CleanAll();
		}

		private void DrawLabels(Base projectData, ref Camera camera)
		{
			// Fresh lists on each call, so clickOnLabel sees only this call's labels; the previous
			// labels' textures were already freed by the previous CleanAll.
			orderedLabels = new List<Label>();
			pickingLabels = new List<Label>();
			subLabels = new List<Label>();

			// With height fixed at 5, lblGap is 2.5 + 1 = 3.5, so value labels sit at y 3.5 and
			// titles at 4.5.
			float lblGap = structure.height / 2 + labelDistance;
			float sub = 0.0f;

			#region Anchored wedggeshell's h

			lblHTitle = new Label("h", (int)EtchingType.Title);
			lblH = new Label(projectData.baseMaterial.thickness, "thickness");

			// The x is the middle of the h segment, shifted so the whole layer stack is centred on
			// 0. Example: thickness 200, tTol 10 and hd 100 give h 10, ttol 0.5, hd 5 and
			// totalWidth 15.5, so x = 5 - 7.75 = -2.75.
			lblHTitle.SetLabelParameters(
				structure.h / 2 - structure.totalWidth / 2,
				lblGap + 1f,
				sub,
				0,
				camera.GetRadius(),
				0f,
				camera.GetTheta(),
				camera.GetPhi());

			lblH.SetLabelParameters(
				structure.h / 2 - structure.totalWidth / 2,
				lblGap,
				sub,
				0,
				camera.GetRadius(),
				0f,
				camera.GetTheta(),
				camera.GetPhi());

			orderedLabels.Add(lblHTitle);
			orderedLabels.Add(lblH);
			// Only value labels go into pickingLabels, so titles and subscripts cannot be clicked.
			pickingLabels.Add(lblH);

			#endregion

			#region Ttol

			lblTtolTitle = new Label("t", (int)EtchingType.Title);
			lblTtolSub = new Label("tol", (int)EtchingType.Sub);
			lblTtol = new Label(projectData.projectArea.eticsLayers.tTol, "ttol");

			// Centre of the ttol segment, which starts right after h; with the example above x =
			// 10 + 0.25 - 7.75 = 2.5.
			lblTtolTitle.SetLabelParameters(
				structure.h + structure.ttol / 2 - structure.totalWidth / 2,
				lblGap + 1f,
				sub,
				0,
				camera.GetRadius(),
				0f,
				camera.GetTheta(),
				camera.GetPhi());

			// The subscript is placed to the right of the title and 0.1 below it.
			lblTtolSub.SetLabelParameters(
				structure.h + structure.ttol / 2 - structure.totalWidth / 2 + 0.3f,
				lblGap + 0.9f,
				sub,
				0,
				camera.GetRadius(),
				0f,
				camera.GetTheta(),
				camera.GetPhi());
            
			lblTtol.SetLabelParameters(
				structure.h + structure.ttol / 2 - structure.totalWidth / 2,
				lblGap,
				sub,
				0,
				camera.GetRadius(),
				0f,
				camera.GetTheta(),
				camera.GetPhi());

			orderedLabels.Add(lblTtolTitle);
			subLabels.Add(lblTtolSub);
			orderedLabels.Add(lblTtol);
			pickingLabels.Add(lblTtol);

			#endregion

			#region Hd

			lblHdTitle = new Label("h", (int)EtchingType.Title);
			lblHdSub = new Label("d", (int)EtchingType.Sub);
			lblHd = new Label(projectData.projectArea.eticsLayers.hd, "hd");

			// Centre of the hd segment, the last layer, which ends at x = totalWidth / 2.
			lblHdTitle.SetLabelParameters(
				structure.h + structure.ttol + structure.hd / 2 - structure.totalWidth / 2,
				lblGap + 1f,
				sub,
				0,
				camera.GetRadius(),
				0f,
				camera.GetTheta(),
				camera.GetPhi());

			lblHdSub.SetLabelParameters(
				structure.h + structure.ttol + structure.hd / 2 - structure.totalWidth / 2 + 0.17f,
				lblGap + 0.9f,
				sub,
				0,
				camera.GetRadius(),
				0f,
				camera.GetTheta(),
				camera.GetPhi());

			lblHd.SetLabelParameters(
				structure.h + structure.ttol + structure.hd / 2 - structure.totalWidth / 2,
				lblGap,
				sub,
				0,
				camera.GetRadius(),
				0f,
				camera.GetTheta(),
				camera.GetPhi());

			orderedLabels.Add(lblHdTitle);
			subLabels.Add(lblHdSub);
			orderedLabels.Add(lblHd);
			pickingLabels.Add(lblHd);

			#endregion

			#region Tprofile

            // The profile labels and the bottom dimension exist only for PROFILES walls.
            if (projectData.applicationType == ApplicationType.PROFILES)
            {
                lblTprofileTitle = new Label("t", (int)EtchingType.Title);
                lblTprofileSub = new Label("profile", (int)EtchingType.ProfileSub);
                lblTprofile = new Label(projectData.projectArea.eticsLayers.tProfile, "tprofile");

                // Negative y puts these rows below the structure, beside the bottom quote; the
                // profile segment is measured from h + ttol, the same start as hd.
                lblTprofileTitle.SetLabelParameters(
                    structure.h + structure.ttol + structure.tprofile / 2 - structure.totalWidth / 2,
                    -lblGap - 1f,
                    sub,
                    0,
                    camera.GetRadius(),
                    0f,
                    camera.GetTheta(),
                    camera.GetPhi());

                lblTprofileSub.SetLabelParameters(
                    structure.h + structure.ttol + structure.tprofile / 2 - structure.totalWidth / 2 + 0.5f,
                    -lblGap - 1.1f,
                    sub,
                    0,
                    camera.GetRadius(),
                    0f,
                    camera.GetTheta(),
                    camera.GetPhi());

                lblTprofile.SetLabelParameters(
                    structure.h + structure.ttol + structure.tprofile / 2 - structure.totalWidth / 2,
                    -lblGap,
                    sub,
                    0,
                    camera.GetRadius(),
                    0f,
                    camera.GetTheta(),
                    camera.GetPhi());

                orderedLabels.Add(lblTprofileTitle);
                subLabels.Add(lblTprofileSub);
                orderedLabels.Add(lblTprofile);
                pickingLabels.Add(lblTprofile);
            }

			#endregion

			#region Draw Labels
			// Titles and values are drawn first, then subscripts with the extra 1.5 argument.
			for (int i = 0; i < orderedLabels.Count; i++)
			{
				orderedLabels[i].DrawLabel(true);
			}

			for (int i = 0; i < subLabels.Count; i++)
			{
				subLabels[i].DrawLabel(true, 1.5f);
			}
			#endregion
		}

		/// <summary>
		/// Each quote's end becomes the next quote's start, so the three top dimensions chain left
		/// to right across h, ttol and hd at y = height / 2. With totalWidth 15.5 and h 10, the
		/// first quote spans -7.75 to 2.25.
		/// </summary>
		private void DrawQuote(Base projectData)
		{
			Vector3 firstPoint = new Vector3();  // Top Quote
			Vector3 secondPoint = new Vector3();

			firstPoint.Z = secondPoint.Z = 0;
			firstPoint.Y = secondPoint.Y = structure.height / 2;
			firstPoint.X = -structure.totalWidth / 2;
			secondPoint.X = structure.h - structure.totalWidth / 2;

			quote.DrawQuote(firstPoint, secondPoint, "y+", (int)QuoteType.Title);

			firstPoint.X = secondPoint.X;
			secondPoint.X = structure.h + structure.ttol - structure.totalWidth / 2;

			quote.DrawQuote(firstPoint, secondPoint, "y+", (int)QuoteType.Title);

			firstPoint.X = secondPoint.X;
			secondPoint.X = structure.h + structure.ttol + structure.hd - structure.totalWidth / 2;

			quote.DrawQuote(firstPoint, secondPoint, "y+", (int)QuoteType.Title);

            if (projectData.applicationType == ApplicationType.PROFILES)
            {
                // The profile quote restarts at h + ttol instead of continuing the chain, and it
                // sits on the bottom edge pointing down ("y-").
                firstPoint.X = structure.h + structure.ttol - structure.totalWidth / 2;
                secondPoint.X = structure.h + structure.ttol + structure.tprofile - structure.totalWidth / 2;
                firstPoint.Y = secondPoint.Y = -structure.height / 2;

                quote.DrawQuote(firstPoint, secondPoint, "y-", (int)QuoteType.Title);

            }
		}

		private void DrawScene(Base projectData)
		{
			// Project values are divided by 20; for example thickness 200 becomes h = 10.
			structure.h = (float)projectData.baseMaterial.thickness / inputedScaledBy;
			structure.hd = (float)projectData.projectArea.eticsLayers.hd / inputedScaledBy;
			structure.ttol = (float)projectData.projectArea.eticsLayers.tTol / inputedScaledBy;
			structure.height = 5.0f;
			// tprofile is measured from the same start as hd, so totalWidth covers only h, ttol
			// and hd.
			structure.totalWidth = structure.h + structure.ttol + structure.hd;
            // tprofile is refreshed only for PROFILES, the one type DrawElement below reads it for.
            if (projectData.applicationType == ApplicationType.PROFILES)
            {
                structure.tprofile = (float)projectData.projectArea.eticsLayers.tProfile / inputedScaledBy;
            }

			// The anchor spans ttol and hd plus half of h; with the example, 0.5 + 5 + 5 = 10.5
			// long.
			anchor.stretchingPortionLength = structure.ttol + structure.hd;
			anchor.anchorEndLength = structure.h / 2;
			anchor.anchorTotalLength = anchor.anchorEndLength + anchor.stretchingPortionLength;

            if (projectData.applicationType == ApplicationType.ETICS)
            {
                // For ETICS the anchor runs from the right edge (totalWidth / 2) to the h/ttol
                // boundary, since totalWidth / 2 - hd - ttol equals h - totalWidth / 2.
                anchor.DrawEtics(structure.totalWidth / 2, structure.totalWidth / 2 - structure.hd - structure.ttol);
            }
            else
            {
                // Other types end the anchor at the outer face of the profile instead of the right
                // edge.
                anchor.DrawElement(structure.h + structure.ttol + structure.tprofile - structure.totalWidth / 2, structure.totalWidth / 2 - structure.hd - structure.ttol, projectData.applicationType);
            }

            if (projectData.applicationType == ApplicationType.PROFILES)
            {
                profile.DrawElement(structure.height, structure.totalWidth, structure.h, structure.ttol, structure.tprofile);
            }

			structure.DrawElement();
		}

		/// <summary>
		/// Returns the first value label whose adjusted screen rectangle strictly contains the
		/// mouse. It returns null when none does, or before the first UpdateScene fills
		/// pickingLabels. The test expects topLeftPoint.Y to exceed btmRightPoint.Y, so mouseY must
		/// be in the same space as the converted corners, where the top has the larger Y.
		/// </summary>
		public Label clickOnLabel(int mouseX, int mouseY, Matrix4 viewMatrix, Matrix4 projectionMatrix, int screenWidth, int screenHeight)
		{
			if (pickingLabels != null)
			{
				Vector2 topLeftPoint; 
				Vector2 btmRightPoint; 

				for (int i = 0; i < pickingLabels.Count; i++)
				{
					topLeftPoint = pickingLabels[i].Convert(pickingLabels[i].topLeftPoint,
															viewMatrix,
															projectionMatrix,
															screenWidth,
															screenHeight);
					btmRightPoint = pickingLabels[i].Convert(pickingLabels[i].btmRightPoint,
															viewMatrix,
															projectionMatrix,
															screenWidth,
															screenHeight);

					// The rectangle is shifted toward the screen centre by |topLeft.X -
					// screenWidth| / 64 and up by a quarter of its height. For example,
					// screenWidth 800 and topLeft.X 200 give a 9.375 pixel shift to the right.
					float xOffsetFactor = Math.Abs((topLeftPoint.X - screenWidth)) / 64.0f;
					float fooY = (topLeftPoint.Y - btmRightPoint.Y) / 4.0f;
					topLeftPoint.Y += fooY;
					btmRightPoint.Y += fooY;

					// Only a box wholly on the left half moves right; a box straddling the centre
					// or right of it moves left.
					if (topLeftPoint.X < screenWidth / 2.0f && btmRightPoint.X < screenWidth / 2.0f)
					{
						topLeftPoint.X += xOffsetFactor;
						btmRightPoint.X += xOffsetFactor;
					}
					else
					{
						topLeftPoint.X -= xOffsetFactor;
						btmRightPoint.X -= xOffsetFactor;
					}

					// Comparisons are strict, so a click exactly on an edge of the box misses it.
					if ((mouseX < btmRightPoint.X && mouseX > topLeftPoint.X)
						&& (mouseY < topLeftPoint.Y && mouseY > btmRightPoint.Y))
					{
						return pickingLabels[i];
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Needs DrawLabels to have run first, since it iterates the lists that DrawLabels assigns.
		/// </summary>
		private void CleanAll()
		{
			// Textures of orderedLabels and subLabels are deleted. pickingLabels keeps the same Label
			// objects, whose corner points clickOnLabel still uses.
			foreach (Label lbl in orderedLabels)
			{
				if (lbl != null)
				{
					GL.DeleteTexture(lbl.id);
				}
			}
			foreach (Label lbl in subLabels)
			{
				GL.DeleteTexture(lbl.id);
			}
		}
    }
}
