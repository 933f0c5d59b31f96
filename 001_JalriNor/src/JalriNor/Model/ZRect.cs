/*
 * Static helpers for UnityEngine.Rect: building rects from points or per-side gaps, reading corner
 * and edge-midpoint positions, measuring and applying gaps, clipping an outside point onto the
 * border, and testing overlap. Gap arrays are indexed by casting ZDirQuad values to int, so each
 * must be longer than the largest such index; CreateGaps and CreateGapsFromNormalized size theirs
 * with ZEnum.Count for that enum. GetGaps measures what CreateFromDstGaps applies, and
 * CreateFromSrcGaps undoes CreateFromDstGaps.
 */
using System;
using System.Linq;

using UnityEngine;

namespace JalriNor.Model {
	public static class ZRect {
		#region ============ 팩토리
		
		public static Rect Create( float xMin, float yMin, float width, float height ) {
			return new Rect( xMin, yMin, width, height );
		}
		
		/// <summary>
		/// Min/Max per axis keep width and height non-negative whichever point comes first: (3,5)
		/// and (1,2) give x 1, y 2, width 2, height 3.
		/// </summary>
		public static Rect CreateFromPoints( Vector2 p1, Vector2 p2 ) {
			float left	= Mathf.Min( p1.x, p2.x );
			float right	= Mathf.Max( p1.x, p2.x );
			float top	= Mathf.Min( p1.y, p2.y );
			float bottom= Mathf.Max( p1.y, p2.y );
			return Create( left, top, right - left, bottom - top );
		}
		
		#endregion
		
		#region ============ Gap 관련

		/// <summary>
		/// 기준 사각영역에 GAP 추가
		/// </summary>
		public static Rect CreateFromDstGaps( Rect dstRect, float[] gaps ) {
			// Each side moves inward: L and T raise xMin and yMin, R and B lower xMax and yMax.
			// Example: dstRect (0,0,10,10) with L 1, T 2, R 3, B 4 gives (1,2,6,4); gaps wider
			// than the rect leave a negative width or height.
			float left		= dstRect.xMin + gaps[ (int)ZDirQuad.L ];
			float top		= dstRect.yMin + gaps[ (int)ZDirQuad.T ];
			float width		= dstRect.xMax - gaps[ (int)ZDirQuad.R ] - left;
			float height	= dstRect.yMax - gaps[ (int)ZDirQuad.B ] - top;
			
			Rect r = new Rect( left, top, width, height );
			return r;
		}
		
		/// <summary>
		/// 기준 사각영역의 GAP 제거
		/// </summary>
		public static Rect CreateFromSrcGaps( Rect srcRect, float[] gaps ) {
			// Each side moves outward by the same rule, so the (1,2,6,4) rect with those gaps
			// returns (0,0,10,10).
			float left		= srcRect.xMin - gaps[ (int)ZDirQuad.L ];
			float top		= srcRect.yMin - gaps[ (int)ZDirQuad.T ];
			float width		= srcRect.xMax + gaps[ (int)ZDirQuad.R ] - left;
			float height	= srcRect.yMax + gaps[ (int)ZDirQuad.B ] - top;
			
			Rect r = new Rect( left, top, width, height );
			return r;
		}
		
		#endregion

		#region ============ 기본 연산
			
		/// <summary>
		/// These take T as yMax and B as yMin, whereas the gap methods pair T with yMin and B with
		/// yMax.
		/// </summary>
		public static Vector2 LB( Rect r ) { return new Vector2( r.xMin, r.yMin ); }
		public static Vector2 LT( Rect r ) { return new Vector2( r.xMin, r.yMax ); }
		public static Vector2 RB( Rect r ) { return new Vector2( r.xMax, r.yMin ); }
		public static Vector2 RT( Rect r ) { return new Vector2( r.xMax, r.yMax ); }
		public static Vector2 CB( Rect r ) { return new Vector2( r.center.x, r.yMin ); }
		public static Vector2 CT( Rect r ) { return new Vector2( r.center.x, r.yMax ); }
		public static Vector2 LC( Rect r ) { return new Vector2( r.xMin, r.center.y ); }
		public static Vector2 RC( Rect r ) { return new Vector2( r.xMax, r.center.y ); }
		public static Vector2 CC( Rect r ) { return r.center; }
		
		public static void GetGaps( Rect srcRect, Rect dstRect, ref float[] outGaps ) {
			// A gap is positive where srcRect lies inside dstRect on that side: dst (0,0,10,10)
			// and src (1,2,6,4) give L 1, T 2, R 3, B 4, and CreateFromDstGaps(dst, these) returns
			// src.
			outGaps[ (int)ZDirQuad.B ]	= -srcRect.yMax + dstRect.yMax;
			outGaps[ (int)ZDirQuad.R ]	= -srcRect.xMax + dstRect.xMax;
			outGaps[ (int)ZDirQuad.T ]	= srcRect.yMin - dstRect.yMin;
			outGaps[ (int)ZDirQuad.L ]	= srcRect.xMin - dstRect.xMin;
		}

		public static float[] CreateGaps( Rect srcRect, Rect dstRect ) {
			float[] gaps = new float[ ZEnum.Count( typeof( ZDirQuad ) ) ];
			GetGaps( srcRect, dstRect, ref gaps );
			return gaps;
		}
		
		public static float[] CreateGapsFromNormalized( float[] normalizedGaps, float dstRectWidth, float dstRectHeight ) {
			float[] gaps = new float[ ZEnum.Count( typeof( ZDirQuad ) ) ];
			// L and R scale by the width, T and B by the height: a normalized L of 0.1 on width
			// 200 gives 20.
			gaps[ (int)ZDirQuad.B ]	= dstRectHeight * normalizedGaps[ (int)ZDirQuad.B ];
			gaps[ (int)ZDirQuad.R ]	= dstRectWidth * normalizedGaps[ (int)ZDirQuad.R ];
			gaps[ (int)ZDirQuad.T ]	= dstRectHeight * normalizedGaps[ (int)ZDirQuad.T ];
			gaps[ (int)ZDirQuad.L ]	= dstRectWidth * normalizedGaps[ (int)ZDirQuad.L ];
			return gaps;
		}
		
		public static void AddGaps( ref Rect outRect, float[] gaps ) {
			// The xMin and yMin setters keep xMax and yMax fixed, so each side moves alone;
			// negative gaps shrink the rect.
			outRect.xMin -= gaps[ (int)ZDirQuad.L ];
			outRect.xMax += gaps[ (int)ZDirQuad.R ];
			outRect.yMin -= gaps[ (int)ZDirQuad.T ];
			outRect.yMax += gaps[ (int)ZDirQuad.B ];
		}
		
		/// <summary>
		/// absLeftGap: 원 좌표계 기준 사각형의 Left의 X를 사각영역의 좌하단을 (0,0) 으로 환산
		/// absRightGap: 원 좌표계 기준 사각형의 Right의 X를 사각영역의 좌하단을 (0,0) 으로 환산
		/// absTopGap: 원 좌표계 기준 사각형의 Top의 Y를 사각영역의 좌하단을 (0,0) 으로 환산
		/// absBottomGap: 원 좌표계 기준 사각형의 Bot의 Y를 사각영역의 좌하단을 (0,0) 으로 환산
		/// 이들 값이 음수가 나오는게 의미가 없으므로 해소 =_=
		/// </summary>
		public static void BalanceGapsToPositive( ref float[] outGaps ) {
			// Moves a negative gap's amount against its opposite's positive gap, keeping the
			// pair's sum: L -3 with R 5 becomes L 0, R 2; L -5 with R 3 becomes L -2, R 0. If the
			// opposite is zero or negative, nothing changes.
			foreach ( ZDirQuad d in Enum.GetValues( typeof( ZDirQuad ) ) ) {
				if ( outGaps[ (int)d ] < 0f ) {
					ZDirQuad dOpp = d.Opposite();
					if ( outGaps[ (int)dOpp ] > 0f ) {
						if ( Mathf.Abs( outGaps[ (int)d ] ) < outGaps[ (int)dOpp ] ) {
							outGaps[ (int)dOpp ] += outGaps[ (int)d ];
							outGaps[ (int)d ] = 0f;
						}
						else {
							outGaps[ (int)d ] += outGaps[ (int)dOpp ];
							outGaps[ (int)dOpp ] = 0f;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// 사각형을 벗어난 좌표를 사각영역 안으로 클립한다
		/// ray(중심점-좌표)를 이용해서 사각영역의 어느 축을 넘어섰는지를 조사해서 넘어선 축의 segment와 intersect한 점을 구한다
		/// </summary>
		public static Vector2 ClipPoint( Rect rect, Vector2 point ) {
			Vector2 result = point;
			
			if ( rect.Contains( point ) == false ) {
				// The centre-to-RT diagonal's angle splits directions around the centre into four
				// sectors, and the sector holding the point's angle picks the crossed edge.
				// Example: rect (0,0,4,2) has diagonal (2,1), about 0.46 rad, so point (10,1) at
				// angle 0 selects the right edge.
				Vector2 rayPos = RT( rect ) - CC( rect );
                Vector2 rayPoint = point - CC( rect );
                float rayPosRadian = Mathf.Atan2( rayPos.y, rayPos.x );
                float rayPointRadian = Mathf.Atan2( rayPoint.y, rayPoint.x );
                
                Vector2 axisPoint0 = Vector2.zero;
                Vector2 axisPoint1 = Vector2.zero;
                if ( rayPointRadian.BoundEI( -rayPosRadian, rayPosRadian ) ) {
                	axisPoint0 = RB( rect );
                	axisPoint1 = RT( rect );
                }
                else if ( rayPointRadian.BoundEI( rayPosRadian, Mathf.PI - rayPosRadian ) ) {
                	axisPoint0 = RT( rect );
                	axisPoint1 = LT( rect );
                }
                else if ( rayPointRadian.BoundEI( Mathf.PI - rayPosRadian, Mathf.PI ) || rayPointRadian.BoundII( -Mathf.PI, -Mathf.PI + rayPosRadian ) ) {
                	axisPoint0 = LT( rect );
                	axisPoint1 = LB( rect );
                }
                else if ( rayPointRadian.BoundEI( -Mathf.PI + rayPosRadian, -rayPosRadian ) ) {
                	axisPoint0 = LB( rect );
                	axisPoint1 = RB( rect );
                }
                
				// The hit flag is ignored: if no edge was picked or the segments miss, the result
				// is Vector2.zero. In the example, centre (2,1) to (10,1) meets x = 4 at (4,1).
				bool intersects = false;
                result = SegmentIntersect( axisPoint0, axisPoint1, CC( rect ), point, ref intersects );
			}
			
			return result;
		}

		public static Vector2 SegmentIntersect( Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2, ref bool outIntersects ) {
			bool intersects = false;
			Vector2 intersection = Vector2.zero;
			
			Vector2 da = a2 - a1;
			Vector2 db = b2 - b1;
			Vector2 dap = new Vector2( -da.y, da.x );	    // Perpendicular to direction of A
			Vector2 dbp = new Vector2( -db.y, db.x );	    // Perpendicular to direction of B
            // f is the fraction along A and g along B where the lines cross; both must lie in 0..1
            // inclusive, so touching endpoints count. Parallel or zero-length segments give a zero
            // denominator, and every miss returns Vector2.zero, so callers must check
            // outIntersects.
            float denom = Vector2.Dot( da, dbp );
			float denom2 = Vector2.Dot( db, dap );
			float num = Vector2.Dot( b1 - a1, dbp );
			float num2 = Vector2.Dot( a1 - b1, dap );
                
			if ( denom != 0f && denom2 != 0f ) {
				float f = num / denom;
				float g = num2 / denom2;

				if ( 0f <= f && f <= 1f && 0f <= g && g <= 1f ) {
					intersects = true;
					intersection = b1 + db * g;
				}
			}
			
			outIntersects = intersects;
			return intersection;
		}

		#endregion

		#region ============ 논란의 여지가 있는 util
		
		public static Rect CreateInclusiveRect( params Vector3[] points ) {
			// Only x and y are used; with no points, Min throws InvalidOperationException.
			return new Rect() {
				xMin	= points.Min( xPoint => xPoint.x ),
				xMax	= points.Max( xPoint => xPoint.x ),
				yMin	= points.Min( xPoint => xPoint.y ),
				yMax	= points.Max( xPoint => xPoint.y )
			};
		}
		
		/// <summary>
		/// Région a, b 가 intersect 여부
		/// </summary>
		public static bool IsIntersect( Rect a, Rect b ) {
		    float maxLeft   = Mathf.Max( a.x, b.x );
		    float minRight  = Mathf.Min( a.x + a.width, b.x + b.width );
		    float maxBottom = Mathf.Max( a.y, b.y );
		    float minTop    = Mathf.Min( a.y + a.height, b.y + b.height );
		    
		    // The >= tests let rects that only share an edge count: (0,0,1,1) and (1,0,1,1)
		    // intersect.
		    bool intersect  = minRight >= maxLeft && minTop >= maxBottom;
		    return intersect;
		}
		
		#endregion
	}

}
