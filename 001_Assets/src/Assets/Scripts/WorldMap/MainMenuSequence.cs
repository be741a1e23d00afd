using UnityEngine;
 

namespace EveryPang.OutGame
{
   //로비 UI 화면전환 시 필요한 연출을 위한 로직 클래스 
    public class MainMenuSequence  
    {
      
    }
} // namespace EveryPang.OutGame
