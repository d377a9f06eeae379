/*
 * Draws the battle formation window and runs the step-by-step flow that sends the party out to
 * explore an area. DrawBattleEdit paints the grid qlist1_, where each cell holds an index into
 * enemyBox_ or -1 for an empty slot. It uses value1_/value2_ as the focused row/column and, when
 * processStep_ is 3, selectY_/selectX_ as a second highlighted cell, then prints the name, HP and
 * MP of the focused or selected member. InitAreaSelect loads resEvent_, which DrawBattleEdit tiles
 * behind the front row and which ProAreaSelect needs before it does anything. ProAreaSelect is a
 * state machine on processStep_ (0 menu, 1 course list, 2 treasure-chest warning, 3 departure),
 * where value1_ holds a course index or -99 to resume the current search.
 */
using kairo.unity.ui;
using kairo.unity.form;
using surface;
using main;
using data;
using game;
using java.util;
using kairo.unity.util;
using kairo.unity;

namespace form {
	//=================================================================================================================
    ///<summary>
    ///出発
    ///</summary>
    public partial class SubForm : MyFormBase, java.lang.JRunnable {
		///<summary>
		///戦闘編成
		///</summary>
		private void DrawBattleEdit(Graphics g) {
        	// w and h are the window size; the bottom button at the end is also placed from them,
        	// at (w/2, h+1).
        	int w = 223;
        	int h = 174;
            
            apdat_.DrawWindow(g, w, h, WINDOW_OFFSET_Y, "戦闘編成", true);
        	apdat_.DrawBox(g, 9, 23, 204, 131);
			
			// Advances the shared seb[3] animation once per draw; its current frame is read
			// further down for the focused and selected members.
			apdat_.resEnemy_.seb[3].Frame();
			
			// With a force maximum under 4, only row 0 is drawn as one line of tall cells, with i
			// fixed at 0. Otherwise every row is drawn as a shorter cell.
			if(apdat_.player_.GetForceMax() < 4) {
				for(var j = 0;j < qlist1_[0].Length;j++) {
					var i = 0;
					// Columns are 67 pixels apart: j=0 gives x=14, j=1 gives 81, j=2 gives 148.
					var x = 14 + j * 67;
					var y = 34;
					var w1 = 60;
					var h1 = 108;
					// The touch id keeps 13 in the upper 16 bits and the column in the lower bits,
					// e.g. column 2 gives 13*65536+2 = 851970.
					GameView.AddTouch(g, 3, x, y, w1 - 1, h1 - 1, (13 << 16) + j);

					g.SetColor(222, 222, 222);
					g.DrawRect(x, y, w1 - 1, h1 - 1); // 枠線
					g.DrawRect(x, y, w1 - 1, 10); // タイトル下線
	
					g.SetColor(202, 202, 202);
					g.DrawRect(x + 1, y + 11, w1 - 2 - 1, h1 - 2 - 1 - 11 + 1);
					
					// -1 marks an empty slot; any other value indexes enemyBox_.
					var index = qlist1_[i][j];
					Enemy enemy = index == -1 ? null : (Enemy)apdat_.player_.enemyBox_.ElementAt(index);
					g.SetColor(Graphics.GetColorOfRGB(84, 156, 246));
	        		g.FillRect(x + 1, y + 1, w1 - 2, 9); // タイトル下線
					
		            apdat_.resWindowItem_.DrawSeb(g, x + 40, y + 3, 3, 0);

					// w2 moves the level label 12 pixels right to leave room for the attribute
					// icon, but only when the slot has a member.
					var w2 = enemy != null ? 12 : 0;
		        	if(enemy != null) {
			        	enemy.DrawAttribute(g, x + 2, y + 3 - 2);
			        	// frame_/20%2 blinks this marker, 20 frames on and 20 off, for living
			        	// members whose friend_ is 0.
			        	if(!enemy.IsDead() && enemy.friend_ == 0 && frame_ / 20 % 2 == 0) {
				        	apdat_.resCom_.DrawSeb(g, x + 2, y + 3 - 2, 64, 1);
			        	}
		        	}
					apdat_.resCom_.DrawSeb(g, x + 2 + w2, y + 3 - 2 + 1, 57, 12);
		        	if(enemy != null) {
			            apdat_.DrawNumImage(g, 57, enemy.Lv_, x + 21 + w2, y + 2, 0, 4);
				} else {
					// An empty slot gets the same glyph twice, 5 pixels apart, where the level
					// number would be.
					apdat_.resCom_.DrawSeb(g, x + 12, y + 2, 57, 10);
					apdat_.resCom_.DrawSeb(g, x + 12 + 5, y + 2, 57, 10);
				}
		        	
		        	if(enemy != null && enemy.IsDead()) {
						// Covers a dead member's cell body with black in render mode 1, then
						// restores the default mode so later drawing is unaffected.
						g.SetRenderMode(1, 255, 127);
						g.SetColor(0, 0, 0);
						g.FillRect(x + 2, y + 12, w1 - 4, h1 - 4 - 10);
						g.SetRenderMode();
		        	}
		        	
		        	var cursorFrame = apdat_.resCom_.seb[6].GetCurFrame();
		        	var is_focus = value1_ == i && value2_ == j;
		        	if(is_focus) {
			        	// The clip is cleared so the focus frame is not cut. The three nested
			        	// rectangles are green while processStep_ is 3 and orange otherwise.
			        	g.ClearClip();
			        	var h3 = 1;
			        	var confirm = processStep_ == 3;
						g.SetColor(confirm ? Graphics.GetColorOfRGB(124, 255, 155) : Graphics.GetColorOfRGB(255, 148, 124));
						g.DrawRect(x + 3, y + 12 + h3, 53, 91); // 後ろ
						g.DrawRect(x + 3 + 2, y + 12 + 2 + h3, 49, 87); // 後ろ
						g.SetColor(confirm ? Graphics.GetColorOfRGB(73, 255, 198) : Graphics.GetColorOfRGB(255, 189, 73));
						g.DrawRect(x + 3 + 1, y + 12 + 1 + h3, 51, 89); // 前
						// The cursor sprite beside the focus frame appears only at steps 0 and 3.
						if(processStep_ == 0 || processStep_ == 3) {
			        		apdat_.resCom_.DrawSeb(g, x - 3, y + 62, 6, cursorFrame);
						}
		        	}
		        	
		        	// クリック
		        	if(processStep_ == 3) {
		        		// At step 3 the cell at selectX_/selectY_ also gets an orange frame and
		        		// cursor, but only when it differs from the focused cell, so the green
		        		// focus frame is not painted over.
		        		if(selectX_ == j && selectY_ == i) {
							if(selectX_ != value2_ || selectY_ != value1_) {
					        	g.ClearClip();
					        	var h3 = 1;
								g.SetColor(255, 148, 124);
								g.DrawRect(x + 3, y + 12 + h3, 53, 91); // 後ろ
								g.DrawRect(x + 3 + 2, y + 12 + 2 + h3, 49, 87); // 後ろ
								g.SetColor(255, 189, 73);
								g.DrawRect(x + 3 + 1, y + 12 + 1 + h3, 51, 89); // 前
				        		apdat_.resCom_.DrawSeb(g, x - 3, y + 62, 6, cursorFrame);
							}
						}
						if(enemy != null) {
							enemy.SetSeb(3);
							var f = 0;
							// Only the focused member and the separately selected member animate,
							// using seb[3]'s current frame; all others stay on frame 0.
							if(is_focus || (selectX_ == j && selectY_ == i && (selectX_ != value2_ || selectY_ != value1_))) {
								f = apdat_.resEnemy_.seb[3].GetCurFrame();
							}
							// The sprite's baseline is raised or lowered by its height relative to
							// the reference size Enemy.GetSizeHeight(0, false), and dead members
							// sit 10 pixels lower.
							enemy.Draw(g, x + 31, y + 72 - 1 + (enemy.GetSizeHeight(false) - Enemy.GetSizeHeight(0, false)) + (enemy.IsDead() ? 10 : 0), 0, 3, f);
						} else {
							// The empty-slot placeholder is indented 14 pixels for en-US and zh,
							// and 20 for other languages.
							var indent = Language.GetLanguageCode() == "en-US" || Language.GetLanguageCode() == "zh" ? 14 : 20;
							apdat_.resCom_.DrawSeb(g, x + indent, y + 56, 9, 5);
						}
					} else {
						if(enemy != null) {
							enemy.SetSeb(3);
							// Outside step 3 the focused member's own animation advances with
							// Frame, while every other member is reset to its start.
							if(is_focus) {
								enemy.Frame();
							} else {
								enemy.Reset();
							}
							enemy.Draw(g, x + 31, y + 72 - 1 + (enemy.GetSizeHeight(false) - Enemy.GetSizeHeight(0, false)) + (enemy.IsDead() ? 10 : 0), 0);
						} else {
							var indent = Language.GetLanguageCode() == "en-US" || Language.GetLanguageCode() == "zh" ? 14 : 20;
							apdat_.resCom_.DrawSeb(g, x + indent, y + 56, 9, 5);
						}
					}

					// 吹き出し
		        	if(enemy != null && enemy.IsDead()) {
						apdat_.DrawBalloon(g, 0, x + 29, y + 34);
		        	}

					g.ClearClip();
		        	
		        	if(enemy != null && enemy.friend_ == 0) {
						if(0 < this.value3_) {
							// value3_/4%2 bobs the balloon by one pixel, switching every 4 counts
							// while value3_ is positive.
							apdat_.DrawBalloon(g, 14, x + 29, y + 14 - (this.value3_ / 4 % 2) + 3, 12, 0);
				            // The balloon text width in the current font places the icon at the
				            // balloon's left edge: x+29-3-balloonW/2.
				            var balloonW = g.GetFont().StringWidth(AppData.BalloonTexts[14]);
							apdat_.resCom_.DrawSeb(g, x + 29 - 3 - balloonW / 2, (y - 3) - (this.value3_ / 4 % 2) + 3, 64, 0);
						}
					}
					
		        	if(processStep_ == 3 && is_focus) {
						apdat_.DrawBalloon(g, 6, x + 29, y + 17);
		        	}
				}
			} else {
				// Multi-row layout: a divider at y=68 separates the rows, which start at y=27 and
				// y=69 because they are 42 pixels apart.
				g.SetColor(202, 202, 202);
				g.DrawLine(10, 68, 211, 68, 1);
				for(var i = 0;i < qlist1_.Length;i++) {
					for(var j = 0;j < qlist1_[i].Length;j++) {
			        	var x = 14 + j * 67;
			        	var y = 27 + i * 42;
			        	var w1 = 60;
			        	var h1 = 40;
			        	// The touch id keeps 19 in the upper bits and i*100+j below, e.g. row 1,
			        	// column 2 gives 102.
			        	GameView.AddTouch(g, 3, x, y, w1 - 1, h1 - 1, (19 << 16) + (i * 100 + j));
						
						g.SetColor(222, 222, 222);
						g.DrawRect(x, y, w1 - 1, h1 - 1); // 枠線
						g.DrawRect(x, y, w1 - 1, 10); // タイトル下線
		
						g.SetColor(202, 202, 202);
						g.DrawRect(x + 1, y + 11, w1 - 2 - 1, h1 - 2 - 1 - 11 + 1);
						
						var index = qlist1_[i][j];
						Enemy enemy = index == -1 ? null : (Enemy)apdat_.player_.enemyBox_.ElementAt(index);
						// Row 0 gets a blue title bar and header frame 0; other rows get orange
						// and frame 1.
						g.SetColor(i == 0 ? Graphics.GetColorOfRGB(84, 156, 246) : Graphics.GetColorOfRGB(255, 183, 133));
		        		g.FillRect(x + 1, y + 1, w1 - 2, 9); // タイトル下線

			            apdat_.resWindowItem_.DrawSeb(g, x + (Language.English() ? 35 : 40), y + 3, 3, i == 0 ? 0 : 1);

						var w2 = enemy != null ? 12 : 0;
			        	if(enemy != null) {
				        	enemy.DrawAttribute(g, x + 2, y + 3 - 2);
				        	if(!enemy.IsDead() && enemy.friend_ == 0 && frame_ / 20 % 2 == 0) {
					        	apdat_.resCom_.DrawSeb(g, x + 2, y + 3 - 2, 64, 1);
				        	}
			        	}
						apdat_.resCom_.DrawSeb(g, x + 2 + w2, y + 3 - 2 + 1, 57, 12);
			        	if(enemy != null) {
				            apdat_.DrawNumImage(g, 57, enemy.Lv_, x + 21 + w2, y + 2, 0, 4);
						} else {
							apdat_.resCom_.DrawSeb(g, x + 12, y + 2, 57, 10);
							apdat_.resCom_.DrawSeb(g, x + 12 + 5, y + 2, 57, 10);
						}
			        	
			        	// Clips to the cell's inner 56x26 area so the backdrop and sprite stay
			        	// inside it. The focus and selection frames clear the clip, so they set it
			        	// again afterwards.
			        	g.SetClip(x + 2, y + 12, 56, 26);
			        	if(i == 0) {
							// Front-row cells show resEvent_ tiled as a backdrop, while empty
							// cells in other rows are filled grey.
							apdat_.DrawRepeat(g, resEvent_, 0, 0, x + 2, y + 12 - 4, -1, x + 2 + w1 - 4);
						} else {
			        		if(enemy == null) {
								g.SetColor(222, 222, 222);
								g.FillRect(x + 2, y + 12, 56, 26); // 前
							}
						}
			        	if(enemy != null && enemy.IsDead()) {
							g.SetRenderMode(1, 255, 127);
							g.SetColor(0, 0, 0);
							g.FillRect(x + 2, y + 12, w1 - 4, h1 - 4);
							g.SetRenderMode();
			        	}
			        	
			        	var cursorFrame = apdat_.resCom_.seb[6].GetCurFrame();
			        	var is_focus = value1_ == i && value2_ == j;
			        	if(is_focus) {
				        	g.ClearClip();
				        	var h3 = 1;
				        	var confirm = processStep_ == 3;
							g.SetColor(confirm ? Graphics.GetColorOfRGB(124, 255, 155) : Graphics.GetColorOfRGB(255, 148, 124));
							g.DrawRect(x + 3, y + 12 + h3, 53, 23); // 後ろ
							g.DrawRect(x + 3 + 2, y + 12 + 2 + h3, 49, 19); // 後ろ
							g.SetColor(confirm ? Graphics.GetColorOfRGB(73, 255, 198) : Graphics.GetColorOfRGB(255, 189, 73));
							g.DrawRect(x + 3 + 1, y + 12 + 1 + h3, 51, 21); // 前
							if(processStep_ == 0 || processStep_ == 3) {
				        		apdat_.resCom_.DrawSeb(g, x - 3, y + 27, 6, cursorFrame);
							}
				        	g.SetClip(x + 2, y + 12, 56, 26);
			        	}
			        	
			        	// クリック
			        	if(processStep_ == 3) {
			        		if(selectX_ == j && selectY_ == i) {
								if(selectX_ != value2_ || selectY_ != value1_) {
						        	g.ClearClip();
						        	var h3 = 1;
									g.SetColor(255, 148, 124);
									g.DrawRect(x + 3, y + 12 + h3, 53, 23); // 後ろ
									g.DrawRect(x + 3 + 2, y + 12 + 2 + h3, 49, 19); // 後ろ
									g.SetColor(255, 189, 73);
									g.DrawRect(x + 3 + 1, y + 12 + 1 + h3, 51, 21); // 前
					        		apdat_.resCom_.DrawSeb(g, x - 3, y + 27, 6, cursorFrame);
					        		g.SetClip(x + 2, y + 12, 56, 26);
								}
							}
							if(enemy != null) {
								enemy.SetSeb(3);
								var f = 0;
								if(is_focus || (selectX_ == j && selectY_ == i && (selectX_ != value2_ || selectY_ != value1_))) {
									f = apdat_.resEnemy_.seb[3].GetCurFrame();
								}
								enemy.Draw(g, x + 31, y + 37 - 1 + (enemy.GetSizeHeight(false) - Enemy.GetSizeHeight(0, false)) + (enemy.IsDead() ? 10 : 0), 0, 3, f);
							} else {
								var indent = Language.GetLanguageCode() == "en-US" || Language.GetLanguageCode() == "zh" ? 14 : 20;
								apdat_.resCom_.DrawSeb(g, x + indent, y + 21, 9, 5);
							}
						} else {
							if(enemy != null) {
								enemy.SetSeb(3);
								if(is_focus) {
									enemy.Frame();
								} else {
									enemy.Reset();
								}
								enemy.Draw(g, x + 31, y + 37 - 1 + (enemy.GetSizeHeight(false) - Enemy.GetSizeHeight(0, false)) + (enemy.IsDead() ? 10 : 0), 0);
							} else {
								var indent = Language.GetLanguageCode() == "en-US" || Language.GetLanguageCode() == "zh" ? 14 : 20;
								apdat_.resCom_.DrawSeb(g, x + indent, y + 21, 9, 5);
							}
						}
						
						// 吹き出し
			        	if(enemy != null && enemy.IsDead()) {
							apdat_.DrawBalloon(g, 0, x + 29, y + 31);
			        	}

						g.ClearClip();

			        	if(enemy != null && enemy.friend_ == 0) {
							if(0 < this.value3_) {
								apdat_.DrawBalloon(g, 14, x + 29, y + 14 - (this.value3_ / 4 % 2) + 3, 10, 0);
								// In this layout the icon sits at the fixed offset x+9 rather than
								// being computed from the balloon width.
								apdat_.resCom_.DrawSeb(g, x + 9, (y - 3) - (this.value3_ / 4 % 2) + 3, 64, 0);
							}
						}
						
			        	if(processStep_ == 3 && is_focus) {
							apdat_.DrawBalloon(g, 6, x + 29, y + 17);
			        	}
            		}
        		}
        	}

			// The status line shows the focused slot, or at step 3 the selected slot. An empty
			// slot returns here, so the bottom button is skipped too.
			var shown = qlist1_[value1_][value2_];
        	if(processStep_ == 3) {
				shown = qlist1_[selectY_][selectX_];
        	}
            if(shown < 0) {
	            return;
	        }
            Enemy e = (Enemy)apdat_.player_.enemyBox_.ElementAt(shown);
            TextLayout.Draw(g, e.name_, 10, 157, 66, 12, AppData.COLOR_FONT_BLUE, 6, 32);
            g.SetColor(AppData.COLOR_FONT_GRAY);
            g.DrawString("HP", 76, 157);
            // At 30 percent of the maximum or below, the current HP is wrapped in a red color tag.
            var low = e.battleHP_ * 100 / e.GetParam(0) <= 30;
            var text = string.Empty;
            if(low) {
            	text = "<co=255,0,0>" + e.battleHP_ + "</co>/" + e.GetParam(0);
        	} else {
            	text = e.battleHP_ + "/" + e.GetParam(0);
        	}
            // The Jp path draws at a fixed x with DrawString2; other languages lay the text out in
            // a 66-wide box with TextLayout.
            if(Jp()) {
	            g.SetColor(AppData.COLOR_FONT_GRAY);
	            g.DrawString2(text, 119, 157, 2);
			} else {
            	TextLayout.Draw(g, text, 90, 157, 66, 12, AppData.COLOR_FONT_GRAY, 6, 34);
			}
            g.SetColor(AppData.COLOR_FONT_GRAY);
            g.DrawString("MP", 154, 157);
            low = e.battleMP_ * 100 / e.GetParam(2) <= 30;
            if(low) {
            	text = "<co=255,0,0>" + e.battleMP_ + "</co>/" + e.GetParam(2);
        	} else {
            	text = e.battleMP_ + "/" + e.GetParam(2);
        	}
            if(Jp()) {
				g.SetColor(AppData.COLOR_FONT_GRAY);
				g.DrawString2(text, 192, 157, 2);
			} else {
            	TextLayout.Draw(g, text, 172, 157, 48, 12, AppData.COLOR_FONT_GRAY, 6, 34);
			}
			
        	// The bottom button uses frame 1 at step 3. In mode_ 0 it uses frame 0, but only when
        	// more than one slot holds a member.
        	if(processStep_ == 3) {
	            apdat_.resWindowItem_.DrawSeb(g, w / 2, h + 1, 23, 1);
			} else if(mode_ == 0) {
				var count = 0;
				for(var i = 0;i < qlist1_.Length;i++) {
					for(var j = 0;j < qlist1_[i].Length;j++) {
						if(qlist1_[i][j] != -1) {
							count++;
						}
					}
				}
				if(1 < count) {
		            apdat_.resWindowItem_.DrawSeb(g, w / 2, h + 1, 23, 0);
				}
			}
        	
            return;
        }

        //-------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// MapChip
        /// </summary>
        private void InitAreaSelect() {
        	// Preselects option 1 of the two menu options; option 0 leads to the battle edit or
        	// the return home.
        	this.value2_ = 1;

			try {
            	// Takes the event resources from the first open course. Any exception, an empty
            	// course list included, leaves resEvent_ null, and ProAreaSelect then closes the
            	// form.
            	resEvent_ = ((Course)chip_.GetArea().GetOpenCourse().ElementAt(0)).LoadResource();
			} catch(System.Exception e) {
				resEvent_ = null;
			}
		}
		
		
		/// <summary>
        /// MapChip
        /// </summary>
        /// <returns>True:次の処理へ進む, False:登録処理へ戻る</returns>
        private bool ProAreaSelect() {
			// Without resources or an area the form closes at once.
			if(resEvent_ == null || chip_.GetArea() == null) {
				return Pop();
			}

			// When event 535 runs, this call ends here with true.
			if(apdat_.eventList_[535].ExeEvent()) {
				return true;
			}
			bool is_searching_elsewhere;
			{
				// While the player searches in a different area and is not in
				// state 0, this form cannot be used and shows a busy dialog.
				is_searching_elsewhere = apdat_.player_.searchCourse_ != null && !ReferenceEquals(chip_.GetArea(), apdat_.player_.searchCourse_.GetCourse().GetArea());
				
				// The busy dialog is pushed and this form is popped in the same call.
				if(is_searching_elsewhere && apdat_.player_.searchCourse_ != null && apdat_.player_.state_ != 0) {
					var message = Language.LT("<0>を\n探検中です", apdat_.player_.searchCourse_.GetCourse().GetArea().name_);
					base.Push(MakeDialog(message));
					return Pop();
				}
			}

			if(this.processStep_ == 0) {
				base.SetSoftLabel(AppData.softLabels_[0], AppData.softLabels_[AppData.BTN_BACK], null, null);
				// Handles the answer from the last dialog. Type 1, mode 1 is the suspend question,
				// and result 0 suspends the search and closes. Mode 2 is the resume question:
				// result 0 sets value1_ to -99 and goes to step 2, so step 3 reuses searchCourse_.
				// Result 1 resets the search and goes to the course list when more than one course
				// is open, and to step 2 otherwise.
				if(this.dialog_ != null) {
					if(this.dialog_.type_ == 1) {
						if(this.dialog_.mode_ == 1) {
							if(this.dialog_.result_ == 0) {
								apdat_.player_.searchCourse_.AddCommandSuspend();
								this.dialog_ = null;
								return Pop();
							}
						} else if(this.dialog_.mode_ == 2) {
							if(this.dialog_.result_ == 0) {
								this.value1_ = -99;
								this.processStep_ = 2;
								
								this.dialog_ = null;
								return false;
							} else if(this.dialog_.result_ == 1) {
								this.dialog_ = null;

				                apdat_.player_.ResetSearch();
								if(1 < this.chip_.GetArea().GetOpenCourse().Size()) {
									this.value1_ = 0;
									this.value2_ = 0;
									this.processStep_ = 1;
								} else {
									this.processStep_ = 2;
								}
								return false;
							}
						}
					}
					// Any other dialog or result is simply dropped.
					dialog_ = null;
				}
				if(apdat_.IsPushSoftLabel(AppData.BTN_BACK)) {
					return Pop();
				}
				// The modulo returns frame_ to 0 when it reaches int.MaxValue instead of letting
				// it overflow.
				frame_ = (frame_ + 1) % int.MaxValue;
				// is_cancel_move is true when the current search is in this same area. With state_
				// 0 it becomes a resume choice instead.
				var is_cancel_move = apdat_.player_.searchCourse_ != null && ReferenceEquals(chip_.GetArea(), apdat_.player_.searchCourse_.GetCourse().GetArea());
				var is_resume_choice = false;
				if(is_cancel_move && apdat_.player_.searchCourse_ != null && apdat_.player_.state_ == 0) {
					is_cancel_move = false;
					is_resume_choice = true;
				}
				if(canvas_.CheckKeyRepeat(InputDevice.KEY_UP) || canvas_.CheckKeyRepeat(InputDevice.KEY_DOWN)) {
					// scrollValue_ toggles between 0 and 1.
					scrollValue_ = (scrollValue_ + 1) % 2;
				}
				if(!is_cancel_move) {
					if(canvas_.CheckKeyRepeat(InputDevice.KEY_LEFT) || canvas_.CheckKeyRepeat(InputDevice.KEY_RIGHT)) {
						// Left and right toggle value2_ between the two options, but not while
						// is_cancel_move holds.
						this.value2_ = (this.value2_ + 1) % 2;
					}
				}
				if(canvas_.CheckKeyPulse(InputDevice.KEY_OK)) {
					if(is_cancel_move) {
						// With state_ 1, OK does nothing this call.
						if(apdat_.player_.state_ == 1) {
							return true;
						}
						var message = string.Empty;
						if(apdat_.player_.IsCharSearchMap()) {
							message = Language.LT("探検を中断し\n<0>に戻りますか", apdat_.player_.GetHomeIsland().GetName());
							this.dialog_ = MakeDialog(message, SubForm.BUTTONSTR_HAI_IIE, 1);
						} else {
							message = "探検を中断しますか";
							this.dialog_ = MakeDialog(message, SubForm.BUTTONSTR_HAI_IIE, 1);
						}
						this.dialog_.mode_ = 1;
						return base.Push(this.dialog_);
					}
					// Option 0 returns home when IsCharSearchMap is true and otherwise pushes the
					// battle edit dialog.
					if(this.value2_ == 0) {
						if(apdat_.player_.IsCharSearchMap()) {
							Pop();
							return Push(CreateReturnHome(true));
						}
                		this.dialog_ = this.CreateBattleEdit(0);
                		return base.Push(this.dialog_);
					}
					
					{
						// Counts members whose force id is under 3 and who are alive; with none,
						// event 23 runs and departure stops.
						Vector force = apdat_.player_.GetForce();
						var count = 0;
						for(var i = 0;i < force.Size();i++) {
							Enemy e = (Enemy)force.ElementAt(i);
				            if(e.GetForceID() < 3 && !e.IsDead()) {
								count++;
							}
						}
						if(count <= 0) {
							apdat_.eventList_[23].ExeEvent();
							return true;
						}
					}
					// When FOOD is below the departure cost, event 24 runs and an exchange dialog
					// is offered for the shortfall, e.g. cost 10 with 4 on hand asks for 6.
					if(apdat_.player_.GetResearchPoint(Player.POINT.FOOD) < chip_.GetArea().GetDepartureCost()) {
						apdat_.eventList_[24].ExeEvent(Player.GetPointName(Player.POINT.FOOD));
		                this.dialogExchangeMoney_ = this.GetDialogExchangeMoney(chip_.GetArea().GetDepartureCost() - apdat_.player_.GetResearchPoint(Player.POINT.FOOD), game.Player.POINT.FOOD);
		                if(this.dialogExchangeMoney_ != null) {
		                    base.Push(this.dialogExchangeMoney_);
		                }
		                return true;
					}
					
					var list = chip_.GetArea().GetOpenCourse();
					// With one open course or a resume choice, value1_ is 0. Resuming asks via a
					// mode 2 dialog that shows the current ratio; otherwise it goes straight to
					// step 2. Several courses lead to the list at step 1.
					if(1 == list.Size() || is_resume_choice) {
						this.value1_ = 0;
						if(is_resume_choice) {
							var message = Language.LT("現在<0>%地点にいます", apdat_.player_.searchCourse_.GetSearchRatio()).Trim();
							this.dialog_ = MakeDialog(message, "つづきから\tはじめから", 0);
							this.dialog_.mode_ = 2;
							return Push(this.dialog_);
						} else {
							this.processStep_ = 2;
						}
					} else {
						this.value1_ = 0;
						this.value2_ = 0;
						this.processStep_ = 1;
					}
				}
			} else if(this.processStep_ == 1) {
				base.SetSoftLabel(AppData.softLabels_[0], AppData.softLabels_[AppData.BTN_BACK], null, null);
				
				var list = this.chip_.GetArea().GetOpenCourse();
				if(canvas_.CheckKeyRepeat(InputDevice.KEY_UP)) {
					// Wraps around: with 3 courses, up from 0 gives (0-1+3)%3 = 2.
					this.value1_ = (this.value1_ - 1 + list.Size()) % list.Size();
				}
				if(canvas_.CheckKeyRepeat(InputDevice.KEY_DOWN)) {
					this.value1_ = (this.value1_ + 1) % list.Size();
				}
				if(canvas_.CheckKeyPulse(InputDevice.KEY_OK)) {
					// Step 2 starts with dialog_ null, so it checks for chests before departing.
					this.processStep_ = 2;
				} else if(apdat_.IsPushSoftLabel(AppData.BTN_BACK)) {
					return Pop();
				}
			} else if(this.processStep_ == 2) {
				// Reached again after the chest dialog: result 0 moves to step 3, and any other
				// result returns to the menu at step 0.
				if(this.dialog_ != null) {
					if(this.dialog_.result_ == 0) {
				        this.processStep_ = 3;
				        this.dialog_ = null;
						return true;
					} else {
						this.processStep_ = 0;
						this.dialog_ = null;
					}
				} else {
					var list = this.chip_.GetArea().GetOpenCourse();
					Course course = null;
					if(this.value1_ != -99) {
						course = (Course)list.ElementAt(this.value1_);
						// Moving to a different course while chests are reserved warns through
						// event 22 with the course name and chest count, then asks for
						// confirmation.
						if(apdat_.player_.searchCourse_ != null && apdat_.player_.searchCourse_.GetCourse().id_ != course.id_ && 0 < apdat_.player_.reserveCasket_.Size()) {
							apdat_.eventList_[22].ExeEvent(apdat_.player_.searchCourse_.GetCourse().name_ + "\t" + apdat_.player_.reserveCasket_.Size());
							this.dialog_ = MakeDialog("宝箱を失いますが\n出発しますか", SubForm.BUTTONSTR_HAI_IIE, 1);
							return Push(this.dialog_);
						}
					}
					// With nothing to warn about, step 3 runs on the next call.
					this.processStep_ = 3;
				}
			} else if(this.processStep_ == 3) {
				var list = this.chip_.GetArea().GetOpenCourse();
				Course course = null;
				if(this.value1_ != -99) {
					course = (Course)list.ElementAt(this.value1_);
					// -99 means resume, so the current searchCourse_ course is used instead of a
					// list entry.
					apdat_.player_.GoSearchArea(course);
				} else {
					course = apdat_.player_.searchCourse_.GetCourse();
					apdat_.player_.GoSearchArea(apdat_.player_.searchCourse_.GetCourse());
				}
				// Deducts the departure cost in FOOD only after the search has started.
				apdat_.player_.AddResearchPoint(1, Player.POINT.FOOD, -this.chip_.GetArea().GetDepartureCost(), GET_COIN_TYPE.IN_GAME);
				chip_.GetArea().new_ = 1;

				Pop();
				// The departure event gets the course name only while the area's searchEnd_ is 0,
				// and an empty string otherwise.
				return Push(CreateDepartureEvent(chip_.GetArea().searchEnd_ == 0 ? course.name_ : string.Empty));
			}
            return true;
        }
    }
}
