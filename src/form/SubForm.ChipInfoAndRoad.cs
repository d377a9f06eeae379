/*
 * Draws a facility's info window and its rebuild picker, and runs the animation that opens a road
 * or railroad across the world map. A set of static factories builds SubForm instances for
 * open-road and game-event windows. processStep_ picks the phase for both the chip-info drawing
 * and the open-road steps. InitOpenRoad fills ary1_ with the tiles to open. ProOpenRoad then
 * advances one step per frame: fade, cursor pan, then building ary2_, one int[] record per tile,
 * which it animates. DrawOpenRoad reads those same records during step 3, so step 2 must have
 * built ary2_ first.
 */
using System;
using java.lang;
using java.util;
using kairo.unity.graph;
using kairo.unity.ui;
using kairo.unity.util;
using data;
using game;
using main;

namespace form
{
	public partial class SubForm : MyFormBase, JRunnable
	{
		/// <summary>
		/// Step 0 draws the info panel and its commands. Step 1 draws the rebuild comparison while
		/// the player browses the candidates in ary1_ by value1_, and step 2 draws the sliding
		/// confirmation. Any other step draws nothing.
		/// </summary>
		private void DrawChipInfo(Graphics g)
		{
			int sw = 223;
			int sh = 174;
			ChipModel model = chip_.GetModel();
			Building building = chip_.building_;
			// houseHuman can be null. In that case the header shows harvest progress (for harvest
			// chips) instead of a resident name, and no resident sprite is drawn in the portrait.
			Human houseHuman = building.GetHouseHuman();
			if (processStep_ == 0)
			{
				base.apdat_.DrawWindow(g, sw, sh, WINDOW_OFFSET_Y, "施設情報", true);
				g.SetColor(134, 92, 72);
				if (Language.English())
				{
					g.PushFont(10);
				}
				TextLayout.Draw(g, chip_.GetModel().name_, 22, 25, 68, 12, Graphics.GetColorOfRGB(134, 92, 72), 6, 32);
				if (houseHuman == null)
				{
					if (model.IsHarvest())
					{
						g.SetColor(AppData.COLOR_FONT_BLUE);
						g.DrawString("収穫まで", ((!Language.English())?130:105), 25);
						// The meter is filled from the building's work progress ratio.
						base.apdat_.DrawMeter(g, 57, 178, 27, building.GetWorkProgressRatio());
					}
				}
				else
				{
					if (Language.English())
					{
						g.PushFont(10);
					}
					TextLayout.Draw(LF("10,,"), g, "住民", Language.English() ? 94 : 111, 25, 42, 12, AppData.COLOR_FONT_BLUE, 1, 32);
					if (houseHuman != null)
					{
						string name = string.Empty;
						// Residents of type 2 take their name and sprite from enemyModel_, and all
						// others take them from GetCharacter().
						if (houseHuman.type_ == 2)
						{
							name = houseHuman.enemyModel_.name_;
						}
						else
						{
							name = houseHuman.GetCharacter().name_;
						}
						TextLayout.Draw(g, name, Language.English() ? 138 : 142, 25, 72, 12, Graphics.GetColorOfRGB(134, 92, 72), 1, 32);
					}
				}
				base.apdat_.DrawBox(g, 9, 41, 204, 109);
				g.SetColor(181, 126, 34);
				g.DrawRect(14, 44, 76, 53);
				g.SetColor(242, 227, 205);
				g.DrawRect(15, 45, 74, 51);
				// The clip keeps the model, the resident and the grade sprites inside the 73x50
				// portrait until ClearClip below.
				g.SetClip(16, 46, 73, 50);
				FillRect(g, 16, 46, 73, 50, new int[]
				{
					172,
					207,
					207
				}, new int[]
				{
					132,
					161,
					177
				}, 4);
				model.Draw(g, 22, 67);
				if (houseHuman != null)
				{
					if (houseHuman.type_ == 2)
					{
						houseHuman.enemyModel_.Draw(g, 28, 92, 0, 2, 0);
					}
					else
					{
						houseHuman.GetCharacter().Draw(g, 28, 92, 1, 0);
					}
				}
				base.apdat_.resCom_.DrawSeb(g, 17, 85, 82);
				// Grade sprites step 9px apart, so houseGrade_ 3 draws at x 46, 55 and 64.
				for (int i = 0; i < model.houseGrade_; i++)
				{
					base.apdat_.resCom_.DrawSeb(g, 46 + i * 9, 90, 30, 1);
				}
				g.ClearClip();
				DrawExBox(g, 92, 44, 115, 53);
				int guestPrice = building.GetGuestPrice();
				// The price and cost rows appear when the model has no circle effect, or when it
				// isn't a harvest chip and has a positive guest price. Otherwise harvest chips
				// list their yields, and other chips show a single label.
				if (model.circleEffect_ == 0 || (!model.IsHarvest() && 0 < guestPrice))
				{
					// A guest price of zero or less moves the rows down: price 0 puts the price
					// icon at y 57 and the cost icon at y 77. Positive values keep the rows at y
					// 49 and 65.
					int rowOffY = (guestPrice > 0) ? 0 : 8;
					base.apdat_.resCom_.DrawSeb(g, 100, 49 + rowOffY, 71, 4);
					// A value of zero or less draws two frame-15 sprites 9px apart in place of a
					// number.
					if (guestPrice <= 0)
					{
						base.apdat_.resCom_.DrawSeb(g, 168, 50 + rowOffY, 49, 15);
						base.apdat_.resCom_.DrawSeb(g, 177, 50 + rowOffY, 49, 15);
					}
					else
					{
						base.apdat_.DrawNumImage(g, 49, guestPrice, 185, 50, 0, 4);
						base.apdat_.resCom_.DrawSeb(g, 187, 50, 49, 17);
					}
					rowOffY = ((guestPrice > 0) ? 0 : 12);
					base.apdat_.resCom_.DrawSeb(g, 100, 65 + rowOffY, 71, 5);
					int oneMonthCost = building.GetOneMonthCost();
					if (oneMonthCost <= 0)
					{
						base.apdat_.resCom_.DrawSeb(g, 168, 66 + rowOffY, 49, 15);
						base.apdat_.resCom_.DrawSeb(g, 177, 66 + rowOffY, 49, 15);
					}
					else
					{
						base.apdat_.DrawNumImage(g, 49, oneMonthCost, 183, 66, 0, 4);
						base.apdat_.resCom_.DrawSeb(g, 187, 66, 49, 17);
					}
					// With a positive guest price and event flag 9 set, five 15px slots are drawn
					// 16px apart. The first shopHarvest_.Size() slots get the icon whose
					// harvestList_ index is the first short of each entry. Later slots are drawn
					// empty, and entries past the fifth are not shown.
					if (0 < guestPrice && base.apdat_.player_.CheckEventFlag(9))
					{
						int shopX = 125;
						base.apdat_.resCom_.DrawSebAnchor(g, shopX - 2, 81, 71, 6, 4);
						for (int j = 0; j < 5; j++)
						{
							if (j < building.shopHarvest_.Size())
							{
								g.SetColor(246, 171, 109);
								g.FillRect(shopX + j * 16, 79, 15, 15);
								short harvestIndex = ((short[])building.shopHarvest_.ElementAt(j))[0];
								base.apdat_.harvestList_[harvestIndex].DrawIcon(g, 123 + j * 16, 77);
							}
							else
							{
								g.SetColor(216, 192, 184);
								g.FillRect(shopX + j * 16, 79, 15, 15);
							}
						}
					}
				}
				else if (model.IsHarvest())
				{
					g.SetColor(AppData.COLOR_FONT_GRAY);
					g.DrawString("獲れるもの", 149, 47, 2);
					g.SetColor(222, 171, 57);
					g.DrawRect(95, 59, 53, 35);
					g.DrawRect(150, 59, 53, 35);
					int leftCount = 0;
					int rightCount = 0;
					// Entry [1] of each harvest_ row indexes harvestList_. Each column lays out
					// three icons per row at 16px steps, so the fourth left icon (leftCount 3)
					// lands at x 99, y 79.
					for (int k = 0; k < model.harvest_.Length; k++)
					{
						Harvest harvest = base.apdat_.harvestList_[model.harvest_[k][1]];
						// Type 2 is a harvest of both kinds: it shows in both columns.
						if (harvest.type_ == 0 || harvest.type_ == 2)
						{
							int x = 99 + leftCount % 3 * 16;
							int y = 63 + leftCount / 3 * 16;
							g.SetColor(246, 171, 109);
							g.FillRect(x, y, 15, 15);
							harvest.DrawIcon(g, x, y);
							leftCount++;
						}
						if (harvest.type_ == 1 || harvest.type_ == 2)
						{
							int x2 = 153 + rightCount % 3 * 16;
							int y2 = 63 + rightCount / 3 * 16;
							g.SetColor(105, 184, 250);
							g.FillRect(x2, y2, 15, 15);
							harvest.DrawIcon(g, x2, y2);
							rightCount++;
						}
					}
					base.apdat_.resCom_.DrawSeb(g, 98, 51, 44, 0);
					base.apdat_.resCom_.DrawSeb(g, 186, 51, 44, 1);
				}
				else
				{
					g.SetColor(AppData.COLOR_FONT_GRAY);
					g.DrawString("収穫できません", 108, 66);
				}
				DrawExBox(g, 14, 100, 193, 46);
				// The order 0,2,3,1 fills the 2x2 grid row by row: types 0 and 2 go at y 108, and
				// types 3 and 1 go at y 128, with the left and right cells at x 19 and 108.
				if (model.circleEffect_ == 0)
				{
					int[] types = new int[]
					{
						0,
						2,
						3,
						1
					};
					for (int l = 0; l < types.Length; l++)
					{
						int x3 = 19 + l % 2 * 89;
						int y3 = 108 + l / 2 * 20;
						DrawChipParam(g, x3, y3, building, types[l]);
					}
					g.SetColor(231, 186, 95);
					g.FillRect(104, 101, 1, 44);
				}
				else
				{
					g.SetColor(AppData.COLOR_FONT_GRAY);
					g.DrawString("周辺への影響", sw / 2, 103, 2);
					int[] types = new int[]
					{
						0,
						2,
						3,
						1
					};
					for (int m = 0; m < types.Length; m++)
					{
						int iconX = 23 + m % 2 * 92;
						int iconY = 118 + m / 2 * 14;
						base.apdat_.resCom_.DrawSeb(g, iconX, iconY, 71, types[m]);
						// Each rank shows one full icon per ten and a half icon when the count of
						// fives is odd. For example, rank -25 draws two frame-15 icons from sprite
						// 45 at +38 and +47, then a frame-19 half icon at +56.
						int paramRank = building.GetParamRank(types[m]);
						if (paramRank != 0)
						{
							int halfOffset = 0;
							int iconSeb = (paramRank >= 0) ? 49 : 45;
							int iconFrame = (paramRank >= 0) ? 14 : 15;
							for (int n = 0; n < Math.Abs(paramRank) / 10; n++)
							{
								base.apdat_.resCom_.DrawSeb(g, iconX + 38 + n * 9, iconY + 2, iconSeb, iconFrame);
								halfOffset = n * 9;
							}
							if (Math.Abs(paramRank) / 5 % 2 != 0)
							{
								iconFrame = ((paramRank >= 0) ? 18 : 19);
								base.apdat_.resCom_.DrawSeb(g, iconX + 38 + halfOffset + 9, iconY + 2, iconSeb, iconFrame);
							}
						}
					}
				}
				// Rebuilding needs rebuild_ to be 0 and at least one candidate in ary1_. hasAction
				// covers shop-menu chips and type 13.
				bool canRebuild = building.rebuild_ == 0 && 0 < ary1_.Size();
				bool hasAction = model.IsMenuShopChip() || model.CheckType(13);
				// The checks run in order and each match overwrites the label, so a model that
				// matches several types gets the label of the last one checked (type 29).
				string actionText = string.Empty;
				if (model.CheckType(13))
				{
					actionText = "研究する";
				}
				if (model.CheckType(31))
				{
					actionText = "道具の購入";
				}
				if (model.CheckType(30))
				{
					actionText = Language.LT("<0>の購入", Player.GetPointName(Player.POINT.GOLD));
				}
				if (model.CheckType(29))
				{
					actionText = "紹介してもらう";
				}
				// With both options, two commands are drawn at sw/2±40 and selectX_ picks which
				// one is highlighted. With only one, a centered command is drawn. The action
				// command alone appears only when there is a resident and IsBuild() is false.
				// Otherwise the model's explain_ text is shown.
				if (canRebuild && hasAction)
				{
					g.SetColor(AppData.COLOR_FONT_BLACK);
					DrawCommand(g, actionText, sw / 2 - 40, 155, 2, selectX_ == 0, selectX_ == 0, Drug(1114112));
					DrawCommand(g, "改築する", sw / 2 + 40, 155, 2, selectX_ == 1, selectX_ == 1, Drug(1114113));
				}
				else if (canRebuild || (hasAction && houseHuman != null && !building.IsBuild()))
				{
					g.SetColor(AppData.COLOR_FONT_BLACK);
					DrawCommand(g, (!canRebuild)?actionText:"改築する", sw / 2, 155, 2, true, true, Click());
				}
				else
				{
					g.SetColor(134, 92, 72);
					g.DrawString(model.explain_, sw / 2, 155, 2);
				}
			}
			else if (processStep_ == 1 || processStep_ == 2)
			{
				base.apdat_.DrawWindow(g, sw, sh, WINDOW_OFFSET_Y, "改築の選択", true);
				g.SetColor(AppData.COLOR_FONT_BLUE);
				g.DrawString("住民", Language.English() ? 40 : 64, 26);
				if (houseHuman != null)
				{
					string name = string.Empty;
					if (houseHuman.type_ == 2)
					{
						name = houseHuman.enemyModel_.name_;
					}
					else
					{
						name = houseHuman.GetCharacter().name_;
					}
					g.SetColor(134, 92, 72);
					g.DrawString(name, 94, 26);
				}
				base.apdat_.DrawBox(g, 9, 41, 204, 109);
				g.SetClip(12, 43, 85, 105);
				int slide = 0;
				int slideFrames = 20;
				if (processStep_ == 2)
				{
					// In step 2, the "current" panel slides 88px left over slideFrames frames while the
					// chosen panel slides 42px, and the confirm text and button wait until the
					// slide has finished.
					slide = -Graph.Easing(0, 88, slideFrames, frame_, 87);
				}
				g.SetColor(193, 180, 183);
				g.FillRect(11 + slide, 43, 87, 105);
				g.SetColor(255, 255, 255);
				g.DrawString("現在", 40 + slide, 53);
				g.SetColor(181, 126, 34);
				g.DrawRect(21 + slide, 70, 63, 53);
				g.SetColor(242, 227, 205);
				g.DrawRect(22 + slide, 71, 61, 51);
				FillRect(g, 23 + slide, 72, 60, 45, new int[]
				{
					172,
					207,
					207
				}, new int[]
				{
					132,
					161,
					177
				}, 4);
				model.Draw(g, 22 + slide, 93);
				g.SetColor(255, 255, 255);
				TextLayout.Draw(g, chip_.GetName(), slide + 12, 130, 85, 12, Graphics.GetColorOfRGB(255, 255, 255), 6, 34);
				g.SetColor(235, 227, 229);
				g.FillRect(97 + slide, 42, 2, 107);
				g.ClearClip();
				// The four arrow sprites between the panels, 5px apart, are drawn only while
				// browsing.
				if (processStep_ == 1)
				{
					for (int i = 0; i < 4; i++)
					{
						base.apdat_.resCom_.DrawSeb(g, 92 + i * 5, 97, 27, 1);
					}
				}
				slide = 0;
				if (processStep_ == 2)
				{
					slide = -Graph.Easing(0, 42, slideFrames, frame_, 87);
				}
				if (processStep_ == 1)
				{
					// The counter is 1-based over the candidate count, so value1_ 1 with three
					// candidates reads 2/3.
					TextLayout.Draw(g, Language.LT("アフター", string.Empty) + (value1_ + 1) + "/" + ary1_.Size(), 109 + slide, 54, 93, 12, Graphics.GetColorOfRGB(134, 92, 72), 6, 34);
				}
				else if (slideFrames <= frame_)
				{
					TextLayout.Draw(g, "改築決定", 109 + slide, 54, 93, 12, Graphics.GetColorOfRGB(134, 92, 72), 6, 34);
				}
				DrawExBox(g, 109 + slide, 70, 93, 53);
				g.SetClip(109 + slide, 70, 93, 54);
				// value1_ must be a valid index into ary1_. Its entries are Rebuild records whose
				// dstChip_ indexes chipModel_.
				Rebuild rebuild = (Rebuild)ary1_.ElementAt(value1_);
				ChipModel chipModel = base.apdat_.chipModel_[rebuild.dstChip_];
				// A candidate with new_ 0 gets an extra sprite in the top-left of its box.
				if (rebuild.new_ == 0)
				{
					base.apdat_.resCom_.DrawSeb(g, 112 + slide, 72, 20);
				}
				chipModel.Draw(g, 125 + slide, 94);
				base.apdat_.resCom_.DrawSeb(g, 118 + slide, 112, 82);
				for (int j = 0; j < chipModel.houseGrade_; j++)
				{
					base.apdat_.resCom_.DrawSeb(g, 147 + slide + j * 9, 117, 30, 1);
				}
				g.ClearClip();
				if (processStep_ == 1)
				{
					// Touch areas exist only while browsing. Left/right paging is added only when
					// there is more than one candidate.
					AddFillTouch(g, 115, 128, 80, 15);
					if (1 < ary1_.Size())
					{
						AddTouchLRPress(g, 112, 126, 96);
					}
					TextLayout.Draw(g, chipModel.name_, 115, 130, 80, 12, AppData.COLOR_FONT_BLUE, 6, 34);
					g.DrawString(chipModel.explain_, sw / 2, 155, 2);
				}
				else
				{
					TextLayout.Draw(g, chipModel.name_, 115 + slide, 130, 80, 12, AppData.COLOR_FONT_BLACK, 6, 34);
					if (slideFrames <= frame_)
					{
						DrawCommand(g, "了解", sw / 2, 155, 2, true, true, Click());
					}
				}
			}
		}

		/// <summary>
		/// Draws the type's icon, then draws either the rank sprite, value and ratio bar (types 0
		/// and 3) or the value followed by rank icons (types 1 and 2).
		/// </summary>
		private void DrawChipParam(Graphics g, int x, int y, Building build, int type)
		{
			base.apdat_.resCom_.DrawSeb(g, x, y, 71, type);
			// Rank is shown in tens. Types 0 and 3 clamp negatives to the zero sprite and draw a
			// ratio bar 32px wide, where the bar's width is 32*ratio/100.
			int rank = build.GetParamRank(type) / 10;
			if (type == 0 || type == 3)
			{
				if (rank < 0)
				{
					rank = 0;
				}
				base.apdat_.resCom_.DrawSeb(g, x + 34, y + 1, 72, rank);
				int param = build.GetParam(type);
				base.apdat_.DrawNumImage(g, 83, param, x + 71 + 10, y + 3, 0, 4);
				g.SetColor(40, 40, 40);
				g.FillRect(x + 49, y + 13 - 3, 32, 2);
				g.SetColor(0, 218, 157);
				// For example, a ratio of 75 fills 24px of green over the 32px dark track.
				g.FillRect(x + 49, y + 13 - 3, 32 * build.GetParamRatio(type) / 100, 2);
			}
			else
			{
				int param = build.GetParam(type);
				// Type 1 shows houseHealPow_ added to the value. The rank that drives the icons
				// comes from GetParamRank without that bonus.
				if (type == 1)
				{
					param += build.GetModel().houseHealPow_;
				}
				int iconX = x + 38;
				base.apdat_.DrawNumImage(g, 83, param, iconX + 9, y + 3, 0, 4);
				rank = build.GetParamRank(type);
				// When the shown value is zero or less, no rank icons are drawn, even if the rank
				// isn't zero.
				if (param <= 0)
				{
					return;
				}
				int halfOffset = 0;
				if (type == 2)
				{
					// For example, rank 35 draws three sprite-73 icons at iconX+12, +21 and +30.
					// Because 35/5 = 7 is odd, a half icon follows at iconX+39.
					for (int i = 0; i < Math.Abs(rank) / 10; i++)
					{
						base.apdat_.resCom_.DrawSeb(g, iconX + i * 9 + 12, y + 2 - 4, 73, 0);
						// The offset steps by 9 like the icons, so the half icon follows the last
						// full icon.
						halfOffset = i * 9;
					}
					if (Math.Abs(rank) / 5 % 2 != 0)
					{
						base.apdat_.resCom_.DrawSeb(g, iconX + halfOffset + 9 + 12, y + 2 - 4, 73, 1);
					}
				}
				// Type 1 uses the same spacing with resEffect_ sprite 18 and no 4px lift.
				if (type == 1)
				{
					for (int j = 0; j < Math.Abs(rank) / 10; j++)
					{
						base.apdat_.resEffect_.DrawSeb(g, iconX + j * 9 + 12, y + 2, 18, 0);
						halfOffset = j * 9;
					}
					if (Math.Abs(rank) / 5 % 2 != 0)
					{
						base.apdat_.resEffect_.DrawSeb(g, iconX + halfOffset + 9 + 12, y + 2, 18, 1);
					}
				}
			}
		}

		/// <summary>
		/// openType becomes mode_, which picks whether InitOpenRoad gathers tiles by road_ (0) or
		/// railroad_ (1). clientIndex is passed to the closing event, and islandID indexes
		/// islandList_ for the new vehicle.
		/// </summary>
		public static SubForm CreateOpenRoad(int openType, int clientIndex, int islandID)
		{
			return new SubForm(TYPE_OPEN_ROAD)
			{
				mode_ = openType,
				value1_ = clientIndex,
				value2_ = islandID
			};
		}

		private void InitOpenRoad()
		{
			// When the game form's mode_ is 0, the animation starts with the fade. Otherwise it
			// goes straight to the cursor pan in step 2.
			if (base.apdat_.frmGame_.mode_ == 0)
			{
				processStep_ = 0;
			}
			else
			{
				processStep_ = 2;
			}
			WorldChip[][] mapchips = base.apdat_.worldMap_.mapchips_;
			ary1_ = new Vector();
			// Every chip whose model has the selected field at 0 is collected in row-major order.
			// That order sets the drop delays and the pan direction later. A mode_ other than 0 or
			// 1 collects nothing.
			for (int i = 0; i < mapchips.Length; i++)
			{
				for (int j = 0; j < mapchips[i].Length; j++)
				{
					WorldChipModel model = mapchips[i][j].GetModel();
					if (mode_ == 0 && model.road_ == 0)
					{
						ary1_.AddElement(mapchips[i][j]);
					}
					else if (mode_ == 1 && model.railroad_ == 0)
					{
						ary1_.AddElement(mapchips[i][j]);
					}
				}
			}
		}

		/// <summary>
		/// Called once per frame. It returns true to keep running and returns Pop()'s result when
		/// the roads are finished.
		/// </summary>
		private bool ProOpenRoad()
		{
			formMan_.DrawAllForms();
			base.apdat_.frmGame_.refreshTopBar_ = true;
			if (processStep_ == 0)
			{
				// Once fadeFrame_ exceeds 10, PlayBgm(-1) is called, the game form switches to
				// state 4, and the counter resets for the second fade.
				fadeFrame_++;
				if (10 < fadeFrame_)
				{
					base.apdat_.PlayBgm(-1);
					base.apdat_.frmGame_.ChangeState(4);
					fadeFrame_ = 0;
					processStep_ = 1;
				}
			}
			else if (processStep_ == 1)
			{
				formMan_.DrawAllForms();
				fadeFrame_++;
				if (10 < fadeFrame_)
				{
					processStep_ = 2;
				}
			}
			else if (processStep_ == 2)
			{
				frame_++;
				// This pans the map cursor toward the route's first-dropping tile over
				// 20 frames. It assumes ary1_ isn't empty, because first would be
				// null otherwise.
				if (frame_ < 20)
				{
					WorldChip first = null;
					if (mode_ == 1)
					{
						first = (WorldChip)ary1_.FirstElement();
					}
					else if (mode_ == 0)
					{
						first = (WorldChip)ary1_.LastElement();
					}
					int x = Graph.Easing(base.apdat_.frmGame_.mapCursorX_, first.GetDrawX(), 20, frame_, 87);
					int y = Graph.Easing(base.apdat_.frmGame_.mapCursorY_, first.GetDrawY(), 20, frame_, 87);
					base.apdat_.frmGame_.SetCursor(x, y, false);
				}
				else
				{
					frame_ = 0;
					ary2_ = new Vector();
					// Each record holds x, y (200px above the tile), height, delay, targetX,
					// targetY, state, frame, startX, startY and model id, in that order. Railroad
					// delays grow with the index, and road delays shrink. For example, four road
					// tiles get delays 12, 9, 6 and 3, so the list's end falls first.
					for (int i = 0; i < ary1_.Size(); i++)
					{
						WorldChip tile = (WorldChip)ary1_.ElementAt(i);
						int x = tile.GetDrawX();
						int y = tile.GetDrawY() - 200;
						int height = tile.height_;
						int delay = (mode_ != 1) ? ((ary1_.Size() - i) * 3) : (i * 3);
						int targetX = tile.GetDrawX();
						int targetY = tile.GetDrawY();
						int state = 0;
						int frame = 0;
						int startX = x;
						int startY = y;
						int modelID = tile.GetModel().id_;
						ary2_.AddElement(new int[] { x, y, height, delay, targetX, targetY, state, frame, startX, startY, modelID });
					}
					processStep_ = 3;
				}
			}
			else if (processStep_ == 3)
			{
				// These slot indices match the record layout built in step 2.
				int slotY = 1;
				int slotDelay = 3;
				int slotTargetY = 5;
				int slotState = 6;
				int slotFrame = 7;
				int slotStartY = 9;
				int fallFrames = 10;
				bool allLanded = true;
				bool anyStarted = false;
				for (int j = 0; j < ary2_.Size(); j++)
				{
					int[] tile = (int[])ary2_.ElementAt(j);
					// allLanded ends up true only when every tile has reached state 3 (landed). anyStarted
					// is true once any tile has left its waiting state.
					if (tile[slotState] != 3)
					{
						allLanded = false;
					}
					if (tile[slotState] != 0)
					{
						anyStarted = true;
					}
					// States run 0 (waiting), 1 (falling), 2 (bouncing back), 3 (landed), and 4 is
					// set at the finish. A delay of 3 counts 2, 1, 0 and starts falling on its
					// third frame.
					if (tile[slotState] == 0)
					{
						tile[slotDelay]--;
						if (tile[slotDelay] <= 0)
						{
							tile[slotFrame] = 0;
							tile[slotState] = 1;
						}
					}
					else if (tile[slotState] == 1)
					{
						tile[slotFrame]++;
						if (tile[slotFrame] <= fallFrames)
						{
							// The drop eases from the start y to 5px below the target over fallFrames
							// frames, and the bounce back up comes next.
							tile[slotY] = Graph.Easing(tile[slotStartY], tile[slotTargetY] + 5, fallFrames, tile[slotFrame], 87);
						}
						else
						{
							// The landing sound plays as the fall ends, and y snaps to 5px below
							// the target so the bounce starts exactly there.
							base.apdat_.PlaySe(27);
							tile[slotY] = tile[slotTargetY] + 5;
							tile[slotFrame] = 0;
							tile[slotState] = 2;
						}
					}
					else if (tile[slotState] == 2)
					{
						tile[slotFrame]++;
						// The bounce lasts fallFrames/2, which is 5 frames.
						if (tile[slotFrame] <= fallFrames / 2)
						{
							tile[slotY] = Graph.Easing(tile[slotTargetY] + 5, tile[slotTargetY], fallFrames / 2, tile[slotFrame], 87);
						}
						else
						{
							tile[slotFrame] = 0;
							tile[slotY] = tile[slotTargetY];
							tile[slotState] = 3;
						}
					}
				}
				// frame_ was reset in step 2, so the pan clock starts with the first tile that
				// leaves its wait. Ten tiles give a 50-frame pan from the first-dropping tile to
				// the last.
				if (anyStarted)
				{
					WorldChip first = null;
					WorldChip last = null;
					if (mode_ == 1)
					{
						first = (WorldChip)ary1_.FirstElement();
						last = (WorldChip)ary1_.LastElement();
					}
					else if (mode_ == 0)
					{
						first = (WorldChip)ary1_.LastElement();
						last = (WorldChip)ary1_.FirstElement();
					}
					frame_++;
					int x = Graph.Easing(first.GetDrawX(), last.GetDrawX(), ary1_.Size() * 5, frame_, 87);
					int y = Graph.Easing(first.GetDrawY(), last.GetDrawY(), ary1_.Size() * 5, frame_, 87);
					base.apdat_.frmGame_.SetCursor(x, y, false);
				}
				// The finish waits until every tile has landed and the cursor's pan above
				// (size*5 frames) is over.
				if (allLanded && ary1_.Size() * 5 <= frame_)
				{
					for (int k = 0; k < ary2_.Size(); k++)
					{
						int[] tile = (int[])ary2_.ElementAt(k);
						tile[slotState] = 4;
						tile[slotFrame] = 0;
					}
					// Railroad sets flag 3, runs event 38 and adds vehicle 2. Road sets flag 2,
					// runs event 36 and adds vehicle 1. Both then refresh the map info and close
					// this form.
					if (mode_ == 1)
					{
						base.apdat_.player_.EventFlagOn(3);
						base.apdat_.eventList_[38].ExeEvent(3, value1_, string.Empty);
						base.apdat_.islandList_[value2_].AddNewVehicle(2);
					}
					else if (mode_ == 0)
					{
						base.apdat_.player_.EventFlagOn(2);
						base.apdat_.eventList_[36].ExeEvent(3, value1_, string.Empty);
						base.apdat_.islandList_[value2_].AddNewVehicle(1);
					}
					base.apdat_.player_.UpdateMapInfo();
					return Pop();
				}
			}
			return true;
		}

		private void DrawOpenRoad(Graphics g)
		{
			if (processStep_ == 0 || processStep_ == 1)
			{
				FadeEffect(g, processStep_ == 0, fadeFrame_);
			}
			else if (processStep_ == 3)
			{
				g.SetClip(GameForm.VIEW_X, GameForm.VIEW_Y, GameForm.VIEW_W, GameForm.VIEW_H);
				int slotX = 0;
				int slotY = 1;
				int slotHeight = 2;
				int slotModel = 10;
				// The records are sorted by current y so tiles higher on screen draw first and
				// lower ones overlap them. The sort reorders ary2_ in place each frame, but each
				// tile's state lives in its own array, so ProOpenRoad keeps working by index.
				for (int i = 0; i < ary2_.Size() - 1; i++)
				{
					for (int j = ary2_.Size() - 1; j > i; j--)
					{
						int[] a = (int[])ary2_.ElementAt(i);
						int[] b = (int[])ary2_.ElementAt(j);
						if (a[slotY] > b[slotY])
						{
							ary2_.SetElementAt(b, i);
							ary2_.SetElementAt(a, j);
						}
					}
				}
				// World draw coordinates become screen coordinates by adding the view origin minus
				// the camera position.
				int offX = GameForm.VIEW_X - base.apdat_.frmGame_.camX_;
				int offY = GameForm.VIEW_Y - base.apdat_.frmGame_.camY_;
				for (int k = 0; k < ary2_.Size(); k++)
				{
					int[] tile = (int[])ary2_.ElementAt(k);
					int x = tile[slotX] + offX;
					int y = tile[slotY] + offY;
					int height = 0;
					// A nonzero height lifts the tile by its heightList entry. It also draws the
					// base sprite with that height frame under the model's sprite.
					if (tile[slotHeight] != 0)
					{
						height = WorldMap.heightList[tile[slotHeight]];
						y -= height;
					}
					if (tile[slotHeight] != 0)
					{
						base.apdat_.resWorldChip_.DrawSeb(g, x, y, 0, tile[slotHeight]);
					}
					base.apdat_.resWorldChip_.DrawSeb(g, x, y, base.apdat_.worldChipModelList_[tile[slotModel]].seb_);
				}
				g.ClearClip();
			}
		}

		/// <summary>
		/// Each game-event factory sets mode_ to choose the event kind (8 here; 0, 4, 5, 6 and 7
		/// below) and stores its arguments in eventID_, value1_ to value3_ or text_.
		/// </summary>
		public static SubForm CreateVehicleLvup(int eventID, int modelID, string rep)
		{
			return new SubForm(TYPE_GAME_EVENT)
			{
				mode_ = 8,
				eventID_ = eventID,
				value1_ = modelID,
				text_ = rep
			};
		}

		public static SubForm CreateRescueEvent(int eventID, int charIndex)
		{
			return new SubForm(TYPE_GAME_EVENT)
			{
				mode_ = 0,
				eventID_ = eventID,
				value1_ = charIndex
			};
		}

		/// <summary>
		/// Here the caller's mode is passed through as mode_, and no value fields are set.
		/// </summary>
		public static SubForm CreateOpenRoadEvent(int eventID, int mode, string rep)
		{
			return new SubForm(TYPE_GAME_EVENT)
			{
				eventID_ = eventID,
				mode_ = mode,
				text_ = rep
			};
		}

		public static SubForm CreateFindGuest(int eventID, int charID)
		{
			return new SubForm(TYPE_GAME_EVENT)
			{
				mode_ = 4,
				eventID_ = eventID,
				value1_ = charID
			};
		}

		public static SubForm CreateFindChip(int eventID, int modelID)
		{
			return new SubForm(TYPE_GAME_EVENT)
			{
				mode_ = 5,
				eventID_ = eventID,
				value1_ = modelID
			};
		}

		/// <summary>
		/// This is the only factory that fills all three value slots.
		/// </summary>
		public static SubForm CreateGetEvent(int eventID, int scrID, int index, int getNum)
		{
			return new SubForm(TYPE_GAME_EVENT)
			{
				mode_ = 6,
				eventID_ = eventID,
				value1_ = scrID,
				value2_ = index,
				value3_ = getNum
			};
		}

		public static SubForm CreateMoneyGetEvent(int eventID, int money)
		{
			return new SubForm(TYPE_GAME_EVENT)
			{
				mode_ = 7,
				eventID_ = eventID,
				value1_ = money
			};
		}
	}
}
